/*
 * A unit ability that casts BreakShield on an enemy chosen by a click, with a 20-second cooldown.
 * Action stops the unit's current behavior, finds the clicked Selectable and, if it belongs to
 * another player, arms the unit's CastBehavior with the target and a new spell object, activates
 * it, registers finish and end callbacks, and marks the target. OnBehaviorFinish starts the
 * cooldown; OnBehaviorEnd only clears InProgress.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Spells;
using Assets.Scripts.UI;
using Assets.Scripts.Units;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Cast
{
    public class BreakArmorAction : CooldownAction
    {
        public GameObject UnitTemplate;

        public BreakArmorAction()
        {
        }

        public override void Init()
        {
            CooldownTime = 20f;
            GroupedBy = ActionGroupable.Group;
            PerformedBy = ActionPerform.Single;
            Position = 9;
            Shortcut = KeyCode.R;
            Description = "Removes all the armor from enemy unit. Making it vulnerable to all attacks";
            Label = "Break Armor";
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "break_armor_icon");
        }

        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            
            var unitComponent = GetParentGameObject().GetComponent<Units.Unit>();

            // Runs before any target check, so even a click on empty ground or an ally stops the
            // unit's current behavior.
            unitComponent.DeactivateActiveBehavior();

            Selectable selectable = null;

            // With no break, the last hit that carries a Selectable wins, unlike AttackAction,
            // which takes the first.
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
            
            // Only a Selectable owned by a player other than the active player starts the cast.
            if(selectable != null 
                && selectable.GetPlayer() != Command.Instance.ActivePlayer)
            {

                var castBehavior = unitComponent.GetBehavior(Enums.Behavior.Cast) as CastBehavior;

                castBehavior.SetAttackedGameObject(selectable.gameObject);

                // A fresh GameObject holds the BreakShield component and is handed to the cast
                // behavior as the spell.
                var spellGameObject = new GameObject();

                spellGameObject.AddComponent<BreakShield>();

                castBehavior.SetSpell(spellGameObject);

                unitComponent.ActivateBehavior(castBehavior);

                // The callbacks are registered after ActivateBehavior, whereas ThrowSwordAction
                // registers them before it.
                castBehavior.AddBehaviorFinishDelegate(OnBehaviorFinish);
                castBehavior.AddBehaviorEndDelegate(OnBehaviorEnd);

                InProgress = true;

                Command.Instance.CreateMark(selectable.gameObject, Enums.Relationship.Enemy);
            }

            // The selection is reset on every path, including the empty-click case already handled
            // above.
            ActionContainer.Instance.ResetSelectedActionGroup();
        }

        public override void OnBehaviorEnd(ABehavior behavior)
        {
            behavior.RemoveBehaviorEndDelegate(OnBehaviorEnd);
            behavior.RemoveBehaviorFinishDelegate(OnBehaviorFinish);
            InProgress = false;
        }

        /// <summary>
        /// The cooldown starts only when the cast finishes; an ended cast goes through
        /// OnBehaviorEnd and leaves the cooldown untouched.
        /// </summary>
        public override void OnBehaviorFinish(ABehavior behavior)
        {
            behavior.RemoveBehaviorFinishDelegate(OnBehaviorFinish);
            ResetCooldown();
            InProgress = false;
        }
    }
}
