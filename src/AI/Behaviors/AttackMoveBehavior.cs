/*
 * Marches a unit toward a destination node and breaks off to fight whatever the attack resolver
 * offers along the way. Update runs up to three stages each frame in order, so one frame can drop
 * a dead target, pick a new one and start the attack chain: target cleanup, then target search or
 * marching, then the inherited range and attack checks. The private state picks the stage,
 * commands do the moving and attacking, and CommandFinished ends the behaviour once the unit
 * stands near the destination.
 */
using Assets.Scripts.AI.Commands;
using Assets.Scripts.AI.Resolver;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI.Behaviors
{
    public class AttackMoveBehavior : AbstractAttackBehavior
    {
        private Node _destinationNode;

        public AttackMoveBehavior(GameObject parentGameObject) : base(parentGameObject)
        {
            Manual = false;
            Type = Enums.Behavior.AttackMove;
        }

        public void SetDestinationNode(Node node)
        {
            _destinationNode = node;
        }

        /// <summary>
        /// Idle is the enum's default value, so a fresh behaviour searches and marches on its first
        /// Update even before BehaviorStart resets it.
        /// </summary>
        private State _state;

        public override void Update()
        {
            if (_isState(State.Attacking))
            {
                if (Target == null || Target.HitPoints <= 0)
                {
                    if (HasCommand())
                    {
                        GetCommand().Finish();
                    }
                    _setState(State.Idle);
                }
            }
            if (_isState(State.Idle) || _isState(State.Moving))
            {
                // A found target finishes the running march inside SetNewTarget, so the attack
                // chain starts with no command.
                if (SetNewTarget())
                {
                    _setState(State.Attacking);
                }
            }
            if (_isState(State.Idle) || _isState(State.Moving))
            {
                // Runs only with no command: a failed search leaves the march going, and a march
                // that has just finished is issued again toward the same node.
                if (!HasCommand())
                {
                    SetCommand(new MoveCommand(Owner.gameObject, this, _destinationNode));
                    _setState(State.Moving);
                }
            }
            if (_isState(State.Attacking))
            {
                if (CheckBusy())
                {
                    return;
                }
                if (MoveTowardsTarget())
                {
                    return;
                }
                if (CheckTargetPositionChange())
                {
                    return;
                }
                if (CheckStopMovement())
                {
                    return;
                }
                Attack();
            }

            UpdateCommand();
        }

        /// <summary>
        /// Unlike the base version, a failed search returns false without deactivating, so the
        /// march goes on when nothing is in reach.
        /// </summary>
        protected override bool SetNewTarget()
        {
            Selectable target = Owner.GetComponent<AttackResolver>().findBestTarget();
            if (target == null)
            {
                return false;
            }
            var unit = target.GetComponent<Unit>();
            if (unit == null)
            {
                return false;
            }
            if (HasCommand())
            {
                GetCommand().Finish();
            }
            Target = unit;
            return true;
        }

        public enum State
        {
            Idle,
            Moving,
            Attacking,
        }

        private bool _isState(State state)
        {
            return _state == state;
        }

        private void _setState(State state)
        {
            _state = state;
        }

        protected override void BehaviorStart()
        {
            base.BehaviorStart();
            _behaviorReset();
        }

        protected override void BehaviorEnd()
        {
            base.BehaviorEnd();
            _behaviorReset();
        }

        public override void CommandFinished(ACommand command)
        {
            // Checked on every finished command, attacks included, against the owner's current
            // node; with nodes one unit apart, a straight neighbour (1.0) or a diagonal one (about
            // 1.41) counts as arrived, two cells away (2.0) does not.
            if (Vector3.Distance(Owner.GetNode().Position, _destinationNode.Position) <= 1.5f)
            {
                Deactivate();
            }
            base.CommandFinished(command);
        }
        
        private void _behaviorReset()
        {
            ResetCommand();
            _setState(State.Idle);
        }
    }
}
