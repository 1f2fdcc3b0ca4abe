/*
 * A unit ability that casts ThrowSword on an enemy chosen by a click, with a 40-second cooldown.
 * Action stops the unit's current behavior, takes the last clicked Selectable and, if another
 * player owns it, gives CastBehavior the target and a new spell object. It registers finish and
 * end callbacks, sets InProgress, activates the behavior and marks the target. OnBehaviorFinish
 * starts the cooldown; OnBehaviorEnd removes both callbacks without starting it.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Spells;
using Assets.Scripts.UI;
using Assets.Scripts.Units;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Cast
{
    public class ThrowSwordAction : CooldownAction
    {
        public GameObject UnitTemplate;

        public ThrowSwordAction()
        {

        }

        public override void Init()
        {
            CooldownTime = 40f;
            GroupedBy = ActionGroupable.Group;
            PerformedBy = ActionPerform.Single;
            Position = 8;
            Shortcut = KeyCode.T;
            Description = "Throws sword on the enemy, stunning him for 3 seconds and inflicting 50 damage";
            Label = "Throw sword";
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "critical_hit_icon");
        }

        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            // detects the unit which called this method
            var unitComponent = GetParentGameObject().GetComponent<Units.Unit>();

            // Runs before any target check, so any click stops the unit's current behavior, even
            // one that hits no enemy.
            unitComponent.DeactivateActiveBehavior();

            Selectable selectable = null;

            // The loop keeps overwriting selectable, so the last hit with a Selectable is the
            // target.
            for (int i = 0; i < hits.Length; ++i)
            {
                var hit = hits[i];
                
                if (hit.collider != null && hit.collider.gameObject.GetComponent<Selectable>() != null)
                {
                    selectable = hit.collider.gameObject.GetComponent<Selectable>();
                }
            }

            if (selectable == null)
            {
                ActionContainer.Instance.ResetSelectedActionGroup();
            }
            
            if(selectable != null 
                && selectable.GetPlayer() != Command.Instance.ActivePlayer)
            {
                var castBehavior = unitComponent.GetBehavior(Enums.Behavior.Cast) as CastBehavior;

                castBehavior.SetAttackedGameObject(selectable.gameObject);

                var spellGameObject = new GameObject();

                spellGameObject.AddComponent<ThrowSword>();

                castBehavior.SetSpell(spellGameObject);

                // The callbacks and InProgress are set before ActivateBehavior, so the action is
                // already marked busy and listening when the behavior starts.
                castBehavior.AddBehaviorFinishDelegate(OnBehaviorFinish);
                castBehavior.AddBehaviorEndDelegate(OnBehaviorEnd);
 
                InProgress = true;

                unitComponent.ActivateBehavior(castBehavior);

                Command.Instance.CreateMark(selectable.gameObject, Enums.Relationship.Enemy);
            }

            // Reached in every case, so the selection is cleared whether or not a cast started.
            ActionContainer.Instance.ResetSelectedActionGroup();
        }

        public override void OnBehaviorEnd(ABehavior behavior)
        {
            behavior.RemoveBehaviorEndDelegate(OnBehaviorEnd);
            behavior.RemoveBehaviorFinishDelegate(OnBehaviorFinish);
            InProgress = false;
        }

        /// <summary>
        /// Only a finished cast starts the 40-second cooldown through ResetCooldown.
        /// </summary>
        public override void OnBehaviorFinish(ABehavior behavior)
        {
            behavior.RemoveBehaviorFinishDelegate(OnBehaviorFinish);
            ResetCooldown();
            InProgress = false;
        }
    }
}
