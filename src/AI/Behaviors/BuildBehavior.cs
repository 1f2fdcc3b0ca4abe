/*
 * Sends a worker to a building site, places the chosen building there and takes the worker through
 * entering, constructing and leaving it. Update acts only in the Idle stage, where it issues the
 * walk; each later stage is advanced by CommandFinished, which reads the stage just completed,
 * issues the next command and moves the stage on. SetBuilding must supply the type and site before
 * the first Update, and a dismissed command or a building type with no prefab path ends the
 * behaviour.
 */
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Buildings;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using UnityEngine;

namespace Assets.Scripts.AI.Behaviors
{
    public class BuildBehavior : ABehavior
    {
        private Building _building;

        /// <summary>
        /// Stage of the build sequence; CommandFinished relies on it to choose the follow-up, so it
        /// changes together with each new command.
        /// </summary>
        private BuildState _state;

        public enum BuildState
        {
            Idle,
            Moving,
            EnterBuilding,
            Building,
            LeaveBuilding,
        }

        private Node _destination;

        private Enums.Building _buildingType;


        public BuildBehavior(GameObject parentGameObject) : base(parentGameObject)
        {
            Type = Enums.Behavior.Build;
            _setState(BuildState.Idle);
        }

        public void SetBuilding(Enums.Building buildingType, Node destination)
        {
            _buildingType = buildingType;
            _destination = destination;
        }

        public override void Update()
        {
            switch (_state)
            {
                case BuildState.Idle:
                    if (HasCommand())
                    {
                        GetCommand().Finish();
                    }
                    // The walk targets a free node near the site, looked up from the worker's
                    // current node, not the site itself; leaving Idle here means the walk is
                    // issued once and later frames only update it.
                    _setState(BuildState.Moving);
                    SetCommand(new MoveCommand(ParentGameObject, this,
                        Map.Map.Instance.FindClosestFreeNodeFrom(_destination, 3,
                                                                 Map.Map.Instance.GetNodeFromVector(
                                                                     ParentGameObject.transform.position))));
                    break;
                default:
                    break;
            }
            // In later stages Update only forwards the frame to whichever command CommandFinished
            // issued.
            if (HasCommand())
            {
                UpdateCommand();
            }
        }

        /// <summary>
        /// A dismissed walk, entry, build or exit command ends the whole behaviour.
        /// </summary>
        public override void CommandDismissed(ACommand command)
        {
            base.CommandDismissed(command);
            Deactivate();
        }

        public override void CommandStarted(ACommand command)
        {
            base.CommandStarted(command);
        }

        public override void CommandFinished(ACommand command)
        {
            base.CommandFinished(command);
            // Runs after the base handling and picks the follow-up command from the stage that
            // just completed.
            switch (_state)
            {
                case BuildState.Idle:
                    break;
                case BuildState.Moving:
                    // Only these three types have a prefab path; any other leaves the path empty
                    // and ends the behaviour without placing anything.
                    string buildingResourcePath = string.Empty;
                    switch (_buildingType)
                    {
                        case Enums.Building.Barrack:
                            buildingResourcePath = "Prefabs/Building/Human/Barrack";
                            break;
                        case Enums.Building.LumberMill:
                            buildingResourcePath = "Prefabs/Building/Human/LumberMill";
                            break;
                        case Enums.Building.TownHall:
                            buildingResourcePath = "Prefabs/Building/Human/TownHall";
                            break;
                    }
                    if (buildingResourcePath == string.Empty)
                    {
                        Deactivate();
                    }
                    else
                    {
                        //Instantiate the building object and place it on the map
                        Map.Map.Instance.PlaceObject(
                            Object.Instantiate(Resources.Load(buildingResourcePath) as GameObject),
                            _destination);
                        // The Building is read back from the site node's entity after placement
                        // and given the player of SelectableGameObject as owner.
                        _building = _destination.GameEntity.GetComponent<Building>();
                        _building.SetPlayer(SelectableGameObject.GetPlayer());
                        
                        if (_building.gameObject != null)
                        {
                            SetCommand(new EnterBuildingCommand(ParentGameObject, this, _building.gameObject));
                            _setState(BuildState.EnterBuilding);
                        }
                        else
                        {
                            Deactivate();
                        }
                    }
                    break;
                case BuildState.EnterBuilding:
                    // Entering leads to construction; the same building object is handed to each
                    // of the three later commands.
                    if (_building.gameObject != null)
                    {
                        SetCommand(new BuildCommand(ParentGameObject, this, _building.gameObject));
                        _setState(BuildState.Building);
                    }
                    break;
                case BuildState.Building:
                    // The builder stood on the site, so stepping out cleared a cell of the building:
                    // the building takes its cells back before the builder leaves it.
                    _building.PlaceObject();
                    SetCommand(new LeaveBuildingCommand(ParentGameObject, this, _building.gameObject));
                    _setState(BuildState.LeaveBuilding);
                    break;
                case BuildState.LeaveBuilding:
                    // Leaving the finished building completes the sequence.
                    Deactivate();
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
        /// Shared by start and end: drops any command and returns to Idle, so a restarted behaviour
        /// walks to the site again.
        /// </summary>
        private void _behaviorReset()
        {
            ResetCommand();
            _setState(BuildState.Idle);
        }

        private bool _isState(BuildState state)
        {
            return _state == state;
        }

        private void _setState(BuildState state)
        {
            _state = state;
        }

        public override EResourceType GetResourceForBehavior()
        {
            return EResourceType.GOLD;
        }
    }
}
