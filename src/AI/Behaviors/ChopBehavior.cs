/*
 * Runs a peasant's wood-gathering loop: find a tree, walk to it, chop, carry the load to a
 * drop-off building, enter, have the wood credited, leave and start over. Update drives the Idle
 * stage, choosing a tree or a drop-off, and watches the walk for a tree that has vanished;
 * CommandFinished advances each later stage by issuing the next command for the stage that just
 * ended. The current and last tree nodes are shared between the two, and the last tree centres the
 * next search. The behaviour deactivates when no tree or no town hall is found.
 */
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Buildings;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units.Human;
using UnityEngine;

namespace Assets.Scripts.AI.Behaviors
{
    public class ChopBehavior : ABehavior
    {
        /// <summary>
        /// Node of the tree being worked; null means a new search is due, and a node whose entity
        /// is gone is treated as a felled tree.
        /// </summary>
        private Node _currentTarget;
        /// <summary>
        /// Last tree walked to, used as the centre of the next search so the peasant keeps to the
        /// same patch.
        /// </summary>
        private Node _lastTarget;

        /// <summary>
        /// Drop-off for the next return; despite the name it can hold a lumber mill after chopping.
        /// </summary>
        private Building _townHall;

        public enum ChopState
        {
            Idle,
            Moving,
            Chopping,
            ReturningResources,
            StoringResources,
            Reset,
        }

        private ChopState _state;

        public ChopBehavior(GameObject parentGameObject)
            : base(parentGameObject)
        {
            Type = Enums.Behavior.Chop;
            _setState(ChopState.Idle);
        }

        public void SetDestinationNode(Node node)
        {
            // Picked from the peasant's position here, but the Idle and Chopping stages look the
            // drop-off up again before each return.
            _townHall = Map.Map.Instance.FindClosestBuilding(ParentGameObject.transform.position, "townhall");
            _currentTarget = node;
        }

        public override void Update()
        {
            if (_isState(ChopState.Idle))
            {
            // A full peasant unloads first; from Idle only a town hall is looked up, whereas a
            // full load after chopping may go to a closer lumber mill instead.
            if (ParentGameObject.GetComponent<Peasant>().HasReachedCapacity(GetResourceForBehavior()))
                {
                    // Return wood
                    if (HasCommand())
                    {
                        GetCommand().Finish();
                    }

                    _townHall = Map.Map.Instance.FindClosestBuilding(ParentGameObject.transform.position, "townhall");
                    
                    if (_townHall == null)
                    {
                        Deactivate();
                    }
                    else
                    {
                        _setState(ChopState.ReturningResources);
                        // The walk ends at a free node near the town hall, searched from the
                        // peasant's current node.
                        SetCommand(new MoveCommand(ParentGameObject, this,
                                                   Map.Map.Instance.FindClosestFreeNodeFrom(_townHall.GetNode(), 3,
                                                                                            Map.Map.Instance.GetNodeFromVector(
                                                                                                ParentGameObject.
                                                                                                    transform.
                                                                                                    position))));
                    }



                }
                else
                {
                    // Find new tree
                    // If _currentTarget is null (default or tree has fell), get tree from map
                    if (_currentTarget == null)
                    {
                        //Area around last tree or worker
                        Node areaCenterNode = SelectableGameObject.Node;
                        if (_lastTarget != null)
                        {
                            areaCenterNode = _lastTarget;
                        }

                        NodeAccess result = Map.Map.Instance.FindClosestAccessibleObject<Supplies.Tree>(ParentGameObject.GetComponent<Peasant>(), areaCenterNode,
                                                                        ParentGameObject.transform.position, 6);
                        // With no accessible tree the behaviour deactivates and the target stays
                        // null, so the branch below also finishes any command and stays Idle.
                        if (result.node == null)
                        {
                            Deactivate();
                        }
                        else
                        {
                            _currentTarget = result.node;
                        }
                    }

                    if (_currentTarget != null)
                    {
                        if (HasCommand())
                        {
                            GetCommand().Finish();
                        }
                        _setState(ChopState.Moving);
                        // Idle is left here, so the walk is issued once, and the tree is
                        // remembered as the centre of the next search.
                        SetCommand(new MoveCommand(ParentGameObject, this, _currentTarget));
                        _lastTarget = _currentTarget;
                    }
                    // If _currentTarget is null (no tree found), stand around.
                    else
                    {
                        if (HasCommand())
                        {
                            GetCommand().Finish();
                        }
                        _currentTarget = null;
                        _setState(ChopState.Idle);
                    }
                }
            }

            if (_isState(ChopState.Moving))
            {
                // Another worker can fell the tree mid-walk: the walk is dropped and the next Idle
                // pass searches again around the last tree.
                if (_currentTarget.GameEntity == null)
                {
                    if (HasCommand())
                    {
                        GetCommand().Finish();
                    }
                    _currentTarget = null;
                    _setState(ChopState.Idle);
                }
            }

            if (HasCommand())
            {
                UpdateCommand();
            }
        }

        public override void CommandFinished(ACommand command)
        {
            base.CommandFinished(command);
            switch (_state)
            {
                case ChopState.Idle:
                    break;
                case ChopState.Moving:

                    // Only a finished move advances this stage; other command names are ignored
                    // here.
                    if (command.GetName() == "move")
                    {
                        // Found tree
                        if (_currentTarget.GameEntity == null)
                        {
                            if (HasCommand())
                            {
                                GetCommand().Finish();
                            }
                            _currentTarget = null;
                            _setState(ChopState.Idle);
                        }
                        else if (Vector3.Distance(ParentGameObject.transform.position, _currentTarget.GameEntity.transform.position) < 2.0f)
                        {
                            // Chopping starts only within 2.0 of the tree: at 1.41 the chop
                            // begins, at 2.5 the stage falls back to Idle, which with the tree
                            // still set walks to it again.
                            _setState(ChopState.Chopping);
                            SetCommand(new ChopCommand(ParentGameObject, this, _currentTarget.GameEntity));
                        }
                        else
                        {
                            // doesn't hit the tree.
                            _setState(ChopState.Idle);
                        }
                    }
                    break;
                case ChopState.Chopping:

                    // The load is checked after each chop; a peasant that isn't full goes back to
                    // Idle, which walks to the same tree or searches anew once it has fallen.
                    if (ParentGameObject.GetComponent<Peasant>().HasReachedCapacity(GetResourceForBehavior()))
                    {
                        _townHall = Map.Map.Instance.FindClosestBuilding(ParentGameObject.transform.position, "townhall");
                        Building lumberMill = Map.Map.Instance.FindClosestBuilding(ParentGameObject.transform.position, "lumbermill");
                        // The lumber mill wins only when strictly closer: mill 4 away and town
                        // hall 7 picks the mill, equal distances keep the town hall, and no town
                        // hall at all leaves the mill.
                        if (lumberMill != null && (_townHall == null ||
                            Vector3.Distance(lumberMill.transform.position, SelectableGameObject.transform.position) <
                            Vector3.Distance(_townHall.transform.position, SelectableGameObject.transform.position)))
                        {
                            _townHall = lumberMill;
                        }

                        if (_townHall == null)
                        {
                            Deactivate();
                        }
                        else
                        {
                            _setState(ChopState.ReturningResources);
                            SetCommand(new MoveCommand(ParentGameObject, this,
                                                       Map.Map.Instance.FindClosestFreeNodeFrom(_townHall.GetNode(), 3,
                                                                                                Map.Map.Instance.GetNodeFromVector(
                                                                                                    ParentGameObject.
                                                                                                        transform.
                                                                                                        position))));
                        }
                    }
                    else
                    {
                        _setState(ChopState.Idle);
                    }

                    

                    break;
                case ChopState.ReturningResources:
                    // The building is gone: Idle takes the load to the nearest town hall left, or
                    // ends the behaviour.
                    if (_townHall == null)
                    {
                        _setState(ChopState.Idle);
                        break;
                    }

                    // The wood is credited and the carried amount cleared as soon as the entry
                    // command is issued, before the peasant is inside; the entry's completion then
                    // leads to the exit.
                    SetCommand(new EnterBuildingCommand(ParentGameObject, this, _townHall.gameObject));
                    // Credits the player who owns the peasant.
                    SelectableGameObject.GetPlayer().RpManager.AddResource(GetResourceForBehavior(),
                                                                        ParentGameObject.GetComponent<Peasant>().
                                                                            GetResourceCarrying(GetResourceForBehavior()));
                    
                    ParentGameObject.GetComponent<Peasant>().ResetResourceCarrying(GetResourceForBehavior());
                    _setState(ChopState.StoringResources);
                    break;
                case ChopState.StoringResources:
                    // The building is destroyed while the peasant is inside: it steps out where it
                    // went in, and Idle goes on.
                    if (_townHall == null)
                    {
                        ParentGameObject.GetComponent<Peasant>().LeaveBuilding();
                        _setState(ChopState.Idle);
                        break;
                    }

                    // The Reset stage follows the exit so the felled-tree check runs once the
                    // peasant is outside again.
                    SetCommand(new LeaveBuildingCommand(ParentGameObject, this, _townHall.gameObject));
                    _setState(ChopState.Reset);
                    break;
                case ChopState.Reset:
                    // A target whose tree fell during the trip is cleared so Idle searches again;
                    // a standing tree is walked back to.
                    if (_currentTarget != null && _currentTarget.GameEntity == null)
                    {
                        _currentTarget = null;
                    }
                    _setState(ChopState.Idle);
                    break;
            }
        }

        protected override void BehaviorStart()
        {
            _behaviorReset();
        }

        protected override void BehaviorEnd()
        {
            _behaviorReset();
        }

        /// <summary>
        /// Start and end both drop the command and return to Idle, so a restarted loop weighs the
        /// load and the tree from scratch.
        /// </summary>
        private void _behaviorReset()
        {
            ResetCommand();
            _setState(ChopState.Idle);
        }

        private bool _isState(ChopState state)
        {
            return _state == state;
        }

        private void _setState(ChopState state)
        {
            _state = state;
        }

        public override EResourceType GetResourceForBehavior()
        {
            // Wood is the resource used for the capacity check, the credit and the reset of the
            // carried amount.
            return EResourceType.WOOD;
        }
    }
}
