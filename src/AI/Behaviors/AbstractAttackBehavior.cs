using System.Linq;
using Assets.Scripts.AI.Commands;
using Assets.Scripts.AI.Resolver;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI.Behaviors
{
    /// <summary>
    /// Shared steps for behaviours that chase and attack a Selectable target; subclasses call them
    /// in order each Update and stop at the first that returns true.
    /// </summary>
    public abstract class AbstractAttackBehavior : ABehavior
    {
        protected Selectable Owner;
        protected Selectable Target;
        protected bool Manual;

        protected AbstractAttackBehavior(GameObject parentGameObject) : base(parentGameObject)
        {
            Owner = parentGameObject.GetComponent<Selectable>();
        }

        /// <summary>
        /// True while the owner is attacking, dying, deciding or waiting, so no new command is
        /// issued mid-action.
        /// </summary>
        protected bool CheckBusy()
        {
            return Owner.IsState(Enums.State.Attack) || Owner.IsState(Enums.State.Die) || Owner.IsState(Enums.State.Deciding) || Owner.IsState(Enums.State.Waiting);
        }

        /// <summary>
        /// While moving, drops the current command once the mover's destination no longer matches
        /// the owner's node; a manual target is kept, otherwise a new best target is chosen.
        /// </summary>
        protected bool CheckTargetPositionChange()
        {
            if (!Owner.IsState(Enums.State.Move) && !Owner.IsState(Enums.State.Deciding) && !Owner.IsState(Enums.State.Waiting))
            {
                return false;
            }
            // Recalculate a new node as soon as the target's position changes
            Vector2 targetDestination = Owner.GetComponent<MovingObject>().Destination;
            if (new Vector3(targetDestination.x, targetDestination.y, 0) == Owner.GetNode().Position)
            {
                return false;
            }
            if (HasCommand())
            {
                GetCommand().Finish();
            }
            if (Manual)
            {
                return false;
            }
            SetNewTarget();
            return true;
        }

        /// <summary>
        /// Issues a move only when idle with no command and the target is at or beyond range;
        /// automatic mode picks a fresh target first.
        /// </summary>
        protected bool MoveTowardsTarget()
        {
            if (HasCommand())
            {
                return false;
            }
            if (!Owner.IsState(Enums.State.Idle))
            {
                return false;
            }
            // Out of range
            if (DistanceToTarget(Target.GetNode().Position, Owner.GetNode().Position) >= Owner.GetRange())
            {
                if (!Manual)
                {
                    SetNewTarget();
                }
                SetCommand(new MoveCommand(ParentGameObject, this, Target.Node));
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stops an ongoing move once strictly inside range; returns true even with no command to
        /// finish.
        /// </summary>
        protected bool CheckStopMovement()
        {
            if (!Owner.IsState(Enums.State.Move) && !Owner.IsState(Enums.State.Deciding) && !Owner.IsState(Enums.State.Waiting))
            {
                return false;
            }
            // Enough to attack
            if (DistanceToTarget(Target.GetNode().Position, Owner.GetNode().Position) < Owner.GetRange())
            {
                if (HasCommand())
                {
                    GetCommand().Finish();
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes only targets that carry a Unit component; if none qualify the behaviour
        /// deactivates and returns false.
        /// </summary>
        protected virtual bool SetNewTarget()
        {
            Selectable target = Owner.GetComponent<AttackResolver>().findBestTarget();
            if (target != null)
            {
                var unit = target.GetComponent<Unit>();
                if (unit != null)
                {
                    if (HasCommand())
                    {
                        GetCommand().Finish();
                    }
                    Target = unit;
                    return true;
                }
            }
            // Couldn't find any valid target, deactivate
            Deactivate();
            return false;
        }

        /// <summary>
        /// Uses transform positions, unlike the node positions used for movement, so a unit can be
        /// close enough by node yet not by transform.
        /// </summary>
        protected bool Attack()
        {
            // Attack already or has a command to attack
            if (!Owner.IsState(Enums.State.Idle) || Target.IsState(Enums.State.Die) || HasCommand())
            {
                return false;
            }
            // Enough to attack it
            if (DistanceToTarget(Target.transform.position, Owner.transform.position) < Owner.GetRange())
            {
                SetCommand(new AttackCommand(Owner.gameObject, this, Target.gameObject));
                return true;
            }
            return false;
        }

        /// <summary>
        /// The distance from a point to the target: to the target's given position for a one-cell
        /// target (a unit), to the nearest cell of its footprint for a larger one (a building).
        /// </summary>
        private float DistanceToTarget(Vector3 targetPosition, Vector3 from)
        {
            var cells = Map.Map.Instance.GetObjectNodes(Target.gameObject, Target.GetNode());
            return cells.Count == 1 ? Vector3.Distance(targetPosition, from) : cells.Min(node => Vector3.Distance(node.Position, from));
        }
    }
}
