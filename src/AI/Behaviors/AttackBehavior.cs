using System;
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Supplies;
using UnityEngine;

namespace Assets.Scripts.AI.Behaviors
{
    /// <summary>
    /// Attacks either a target chosen by the AttackResolver or, after setTarget, a fixed manual
    /// target.
    /// </summary>
    public class AttackBehavior : AbstractAttackBehavior
    {
        public AttackBehavior(GameObject parentGameObject) : base(parentGameObject)
        {
            Manual = false;
            Type = Enums.Behavior.Attack;
        }

        /// <summary>
        /// Marks the target as manual, unless told otherwise, so it is never replaced by the
        /// resolver; the behaviour ends when it dies instead. An automatic target (the idle
        /// search's find) is the resolver's to replace.
        /// </summary>
        public void setTarget(GameObject target, bool manual = true)
        {
            Manual = manual;
            Target = target.GetComponent<Selectable>();
        }

        public override void Update()
        {
            if (Owner.IsState(Enums.State.Stunned))
            {
                return;
            }
            // An automatic behaviour with no target looks for one; SetNewTarget deactivates it
            // when none exists.
            if (!Manual && Target == null && !SetNewTarget())
            {
                return;
            }
            // A manual target with no hit points ends the behaviour rather than switching to
            // another.
            if (Manual && (Target == null || Target.HitPoints <= 0))
            {
                Deactivate();
                return;
            }

            // The command is advanced before the busy check so a running command keeps updating
            // while the owner is busy.
            UpdateCommand();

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

        /// <summary>
        /// Manual is cleared on end and finish so a reused behaviour returns to automatic
        /// targeting.
        /// </summary>
        protected override void BehaviorEnd()
        {
            base.BehaviorEnd();
            Manual = false;
        }

        protected override void BehaviorFinish()
        {
            base.BehaviorFinish();
            Manual = false;
        }
    }
}
