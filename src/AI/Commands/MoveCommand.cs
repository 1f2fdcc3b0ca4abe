/*
 * MoveCommand walks a unit one grid step at a time along a path from the pathfinding Seeker toward
 * a destination node. The node constructor asks the Seeker for a path, and OnPathCalculate stores
 * it through _initPath; the path constructor takes a ready path. Each CommandUpdate returns early
 * while the unit is Waiting, Deciding or Moving. Otherwise it checks the next waypoint with
 * isBlocked and, if the way is clear, advances _currentWaypoint, moves the unit and records the
 * move on the map. When the way is blocked, the command finishes, waits, nudges the blocker or
 * asks for a new path, and that callback either keeps waiting or switches _path.
 */
using UnityEngine;
using Pathfinding;

// Holds info about command which will be performed by behavior
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Units;
using Assets.Scripts.Map;

namespace Assets.Scripts.AI.Commands
{
    public class MoveCommand : ACommand
    {
        // GENERATES PATH AND PERFORMS IT

        private Node _destinationNode = null;
        /// <summary>
        /// The MovingObject component on the parent; its state decides whether CommandUpdate may
        /// take a step.
        /// </summary>
        private MovingObject _movingObject;
        
        /// <summary>
        /// Stays null until a path arrives, and CommandUpdate does nothing until then;
        /// _currentWaypoint indexes its vectorPath.
        /// </summary>
        private Path _path = null;
        /// <summary>
        /// Holds the most recent path from setAlternative or setAlternativeOrNudge, kept for
        /// comparison with _path.
        /// </summary>
        private Path _alternativePath = null;
        private int _currentWaypoint;

        /// <summary>
        /// The unit that blocked the previous step. When the same unit blocks twice in a row,
        /// _waitForBlockingObject re-plans and _nudge pushes it; the field is cleared once the next
        /// node is free.
        /// </summary>
        private MovingObject _movableBlocking = null;


        public MoveCommand(GameObject parentGameObject, ABehavior behavior, Node node)
            : base(parentGameObject, behavior)
        {
            // Must run first, because the walkability fallback below reads _movingObject.
            _init(parentGameObject);
            _destinationNode = node;

            if (!_destinationNode.IsWalkable())
            {
                // An unwalkable target is replaced by a nearby free node found by the map, given
                // the unit's own node as the third argument.
                _destinationNode = Map.Map.Instance.FindClosestFreeNodeFrom(_destinationNode, 1, _movingObject.GetNode());
                if (_destinationNode == null)
                {
                    // With no free node there is nothing to path to, so the command is dismissed
                    // and no path request is made.
                    Dismiss();
                    return;
                }
            }

            _seekPath();

        }

        /// <summary>
        /// Used when a re-planned path is already known; no Seeker request is made, so stepping can
        /// start on the next update.
        /// </summary>
        public MoveCommand(GameObject parentGameObject, ABehavior behavior, Path path)
            : base(parentGameObject, behavior)
        {
            _init(parentGameObject);
            _initPath(path);
        }

        public override string GetName()
        {
            return "move";
        }

        /**
         * If we find new path with seeker, we initiate it with all
         * helper settings
         */
        private void _initPath(Path path)
        {
            _path = path;
            // Starts at 1, skipping the path's first point; a one-point path therefore finishes on
            // the next update, because 1 >= Count.
            _currentWaypoint = 1;  
            // The destination becomes the node under the path's last point, so the path needs at
            // least one point.
            _destinationNode = Map.Map.Instance.GetNodeFromVector(_path.vectorPath[_path.vectorPath.Count - 1]);

            _movingObject.Destination = new Vector2(_destinationNode.Position.x, _destinationNode.Position.y);
        }

        protected override void CommandDismiss()
        {
            _movingObject.SetState(Enums.State.Idle);
        }

        protected override void CommandFinish()
        {
            _movingObject.SetState(Enums.State.Idle);
        }

        private void _init(GameObject parentGameObject)
        {
            _movingObject = parentGameObject.GetComponent<MovingObject>();

            // A unit left Waiting by an earlier command is reset to Idle, because CommandUpdate
            // never steps while the unit is Waiting.
            if (_movingObject.IsState(Enums.State.Waiting))
            {
                _movingObject.SetState(Enums.State.Idle);
            }
        }


        /**
         * Method checks if there is unit in our way and
         * perform some actions if it is
         */
        protected bool isBlocked(Node nextNode)
        {
            // Returns true only when nextNode is unwalkable, and acts on the blocker as it
            // decides. The checks run in order: near an occupied destination, enemy unit, within
            // 1.5 of the destination, the blocker's state, and finally a non-unit obstacle.
            bool blocked = false;

            if (!nextNode.IsWalkable())
            {
                blocked = true;
                MovingObject blocking = null;

                if (nextNode.GameEntity != null)
                {
                    blocking = nextNode.GameEntity.GetComponent<MovingObject>();
                }
                
                // we've check if we are close enough to destination if our
                // destination is blocked
                if (Vector3.Distance(_movingObject.GetNode().Position, _destinationNode.Position) <= 3.0f && !_destinationNode.IsWalkable())
                {
                    Finish();
                    return true;
                }

                // if blocking object is unit
                if (blocking != null)
                {
                    // if blocking object belongs to our enemy
                    if (blocking.GetPlayer() != _movingObject.GetPlayer())
                    {
                        // The enemy blocker's penalty is updated before a new route is requested.
                        blocking.UpdatePenalty();
                        setAlternative();
                        return true;
                    }

                    if (Vector3.Distance(_movingObject.GetNode().Position, _destinationNode.Position) <= 1.5f)
                    {
                        _movingObject.ReasonToStop = "Blocked + Close enough";
                        Finish();
                        return true;
                    }

                    if (blocking.IsState(Enums.State.Move) || blocking.IsState(Enums.State.Waiting) || blocking.IsState(Enums.State.Deciding))
                    {
                        // Moving, waiting or deciding blockers are waited for; a repeat block by
                        // the same unit also triggers a re-plan.
                        _waitForBlockingObject(blocking);
                    }

                    if (blocking.IsState(Enums.State.Idle))
                    {
                        // An idle blocker is nudged only on the second consecutive block; the
                        // first time, the unit just waits.
                        _nudge(blocking);
                    }


                    if (blocking.IsState(Enums.State.Attack))
                    {
                        setAlternative();
                    }


                    // Stored after the state checks, so _waitForBlockingObject and _nudge compare
                    // against the previous step's blocker, not this one.
                    _movableBlocking = blocking;
                }
                else
                {
                    setAlternative();
                }
            }

            if (!blocked)
            {
                _movableBlocking = null;
            }

            return blocked;
        }        

        private void _seekPath()
        {
            if (_destinationNode == null)
            {
                Debug.Log("there is no destination!!!!!");
            }

            // Deciding keeps CommandUpdate from stepping until the Seeker calls back.
            _movingObject.SetState(Enums.State.Deciding);
            
            // StartPath returns at once; the result arrives later in OnPathCalculate.
            _movingObject.GetComponent<Seeker>().StartPath(_movingObject.GetNode().Position, _destinationNode.Position, OnPathCalculate);
        }

        public void OnPathCalculate(Path p)
        {
            // If no path is found, the unit is set back to Idle and the command is dismissed.
            if (p.error)
            {
                _movingObject.SetState(Enums.State.Idle);
                Dismiss();
                return;
            }

            // Idle lets the next CommandUpdate start stepping along the new path.
            _movingObject.SetState(Enums.State.Idle);
            _initPath(p);
        }

        private void _waitForBlockingObject(MovingObject movableBlocking)
        {
            
            if (movableBlocking.Equals(_movableBlocking))
            {
                setAlternative();  
            }
            // The unit waits in both cases, including when a re-plan has just been requested.
            _movingObject.Wait();
        }


        private void _nudge(MovingObject movableBlocking)
        {
            if (movableBlocking.Equals(_movableBlocking))
            {
                _movableBlocking.Nudge(_movingObject);
            }

            _movingObject.Wait();
        }

        /// <summary>
        /// Re-plans from the unit's current node to the same destination;
        /// OnAlternativePathCalculate receives the result.
        /// </summary>
        private void setAlternative()
        {
            _movingObject.SetState(Enums.State.Deciding);
            // set statuses based on behavior settings (do we change path instantly, or wait)?            
            _movingObject.GetComponent<Seeker>().StartPath(_movingObject.GetNode().Position, _destinationNode.Position, OnAlternativePathCalculate);
        }

        private void setAlternativeOrNudge()
        {
            _movingObject.SetState(Enums.State.Deciding);

            // set statuses based on behavior settings (do we change path instantly, or wait)?            
            _movingObject.GetComponent<Seeker>().StartPath(_movingObject.GetNode().Position, _destinationNode.Position, OnAlternativeOrNudgePathCalculate);
        }

        public void OnAlternativeOrNudgePathCalculate(Path p)
        {
            if (p.error)
            {
                _movingObject.ReasonToStop = "A/N not found";
                
                Dismiss();                
                return;
            }

            _movingObject.SetState(Enums.State.Idle);

            _alternativePath = p;

            // Example: a 10-point path at waypoint 4 leaves 6 points. An alternative longer than
            // 11 points is too long a detour, and one of exactly 7 points is no shorter, so both
            // nudge the blocker; any other length replaces this command with a new MoveCommand on
            // the alternative path.
            int remainingPath = _path.vectorPath.Count - _currentWaypoint;

            if (remainingPath + 5 < _alternativePath.vectorPath.Count)
            {
                _movableBlocking.Nudge(_movingObject);
            }
            else if (remainingPath == _alternativePath.vectorPath.Count - 1)
            {
                _movableBlocking.Nudge(_movingObject);
            }
            else
            {
                // This command is finished before the replacement is handed to the behavior.
                Finish();
                _movingObject.ReasonToStop = "A/N found, new command";


                Behavior.SetCommand(new MoveCommand(_movingObject.gameObject, Behavior, _alternativePath));

                _movingObject.SetState(Enums.State.Idle);
            }
        }

        public void OnAlternativePathCalculate(Path p)
        {
            // Unlike OnPathCalculate, a failed re-plan finishes the command instead of dismissing
            // it.
            if (p.error)
            {
                _movingObject.SetState(Enums.State.Idle);
                Finish();
                return;
            }

            _movingObject.SetState(Enums.State.Idle);

            _alternativePath = p;

            int remainingPath = _path.vectorPath.Count - _currentWaypoint;

            // The new path starts on the unit's node, so its second point is the next step. If
            // that is the same blocked waypoint, the route is unchanged and the unit only waits.
            if (_path.vectorPath[_currentWaypoint] == _alternativePath.vectorPath[1])
            {
                _movingObject.Wait();
                return;
            }
            else
            {
                // The unit goes on along the new route.
                _initPath(_alternativePath);
            }
        }



        protected override void CommandUpdate()
        {
            // this happens when new command is issued (we do not have yet a path)
            if (_path == null)
            {
                return;
            }

            if (_movingObject.IsState(Enums.State.Waiting) || _movingObject.IsState(Enums.State.Deciding) || _movingObject.IsState(Enums.State.Move))
            {
                return;
            }

            // EXIT IF PATH ENDED
            if (_currentWaypoint >= _path.vectorPath.Count)
            {
                Finish();
                return;
            }


            // ==== Calculation and movement start here (if we are idling and want to move) - single step ====
            
            Vector3 nextWaypoint = _path.vectorPath[_currentWaypoint];

            // grabs Nodes belonging to respective vectors in path
            Node nextNode = Map.Map.Instance.GetNodeFromVector(nextWaypoint);

            // The offset from the unit's node to the next waypoint; after rounding it is one grid
            // step, such as (1, 0) or (1, -1).
            Vector3 velocity = _path.vectorPath[_currentWaypoint] - _movingObject.GetNode().Position;

          
            // A true result means isBlocked has already finished, re-planned, waited or nudged, so
            // this update takes no step.
            if(isBlocked(nextNode))
            {
                return;
            }          

            // The waypoint advances before Move is called, and the map records the move from the
            // unit's current node to nextNode.
            if (_movingObject.IsState(Enums.State.Idle) && !_movingObject.CoroutineRunning)
            {
                _currentWaypoint++;
                _movingObject.Move(Mathf.RoundToInt(velocity.x), Mathf.RoundToInt(velocity.y));
                Map.Map.Instance.MoveObject(_movingObject.gameObject, _movingObject.GetNode(), nextNode);
            } 
        }        
    }
}
