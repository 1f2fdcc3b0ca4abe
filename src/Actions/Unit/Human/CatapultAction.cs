/*
 * Orders the unit to attack a clicked unit or building that belongs to someone other than the
 * active player. Action takes the first hit that carries a Selectable. If that target is foreign,
 * the unit's current behavior is stopped, its Attack behavior is given the target and activated,
 * and an enemy mark is placed on the target. Whatever was hit, the selected action group is reset
 * afterwards, so the action lasts for one click.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Unit.Human
{
    /// <summary>
    /// The Ballista's siege shot: it fires at the clicked enemy unit or building from its long
    /// range, without attack-moving. A click on anything else gives no order.
    /// </summary>
    public class CatapultAction : UiAction
    {
        public CatapultAction()
        {
        }

        public override void Init()
        {
            GroupedBy = ActionGroupable.All;
            PerformedBy = ActionPerform.All;
            Position = 4;
            Shortcut = KeyCode.C;
            Description = "Fire at the selected enemy unit or building from long range";
            Label = "Catapult";

            ActivatedBehaviors.Add(Enums.Behavior.Attack);
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "target_icon");
        }

        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            var unitComponent = GetParentGameObject().GetComponent<Units.Unit>();

            Selectable selectable = null;

            for (int i = 0; i < hits.Length; ++i)
            {
                var hit = hits[i];

                if (hit.collider != null && hit.collider.gameObject.GetComponent<Selectable>() != null)
                {
                    selectable = hit.collider.gameObject.GetComponent<Selectable>();
                    break;
                }
            }

            // Any owner other than the active player counts, so a Selectable whose GetPlayer
            // returns null also passes this check.
            if (selectable != null
                && selectable.GetPlayer() != Command.Instance.ActivePlayer)
            {
                unitComponent.DeactivateActiveBehavior();

                var attackBehavior = unitComponent.GetBehavior(Enums.Behavior.Attack) as AttackBehavior;
                attackBehavior.setTarget(selectable.gameObject);

                unitComponent.ActivateBehavior(attackBehavior);

                Command.Instance.CreateMark(selectable.gameObject, Enums.Relationship.Enemy);
            }

            ActionContainer.Instance.ResetSelectedActionGroup();
        }
    }
}
