using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Objects;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Unit
{
    /// <summary>
    /// Walks to the clicked node. An enemy is attacked as AttackAction attacks it; on a usable
    /// Interactive the unit walks to it and uses it; on a Pickable a unit that can pick (the
    /// Captain) picks it up. ActionContainer gives this order to a right-click when no action is
    /// picked.
    /// </summary>
    public class MoveAction : UiAction
    {
        public MoveAction()
        {
        }

        public override void Init()
        {
            GroupedBy = ActionGroupable.All;
            PerformedBy = ActionPerform.All;
            Position = 0;
            Shortcut = KeyCode.M;
            Description = "Move to the destination. Or use the clicked object, or pick up the clicked item";
            Label = "Move";

            ActivatedBehaviors.Add(Enums.Behavior.Move);
            ActivatedBehaviors.Add(Enums.Behavior.Interact);
            ActivatedBehaviors.Add(Enums.Behavior.Pick);
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "move_icon");
        }

        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            var unitComponent = GetParentGameObject().GetComponent<Units.Unit>();

            unitComponent.DeactivateActiveBehavior();

            Interactive interactive = null;
            Pickable pickable = null;

            // The first enemy, usable Interactive or Pickable hit is used, as for the cursor.
            for (int i = 0; i < hits.Length; ++i)
            {
                var hit = hits[i];

                if (hit.collider == null)
                {
                    continue;
                }

                Selectable selectable = hit.collider.gameObject.GetComponent<Selectable>();
                if (selectable != null && selectable.GetPlayer() != Command.Instance.ActivePlayer)
                {
                    GetComponent<AttackAction>().Action(destinationNode, new[] { hit });
                    return;
                }

                interactive = hit.collider.gameObject.GetComponent<Interactive>();
                if (interactive != null && interactive.CanBeInteracted())
                {
                    break;
                }

                interactive = null;
                pickable = hit.collider.gameObject.GetComponent<Pickable>();
                if (pickable != null)
                {
                    break;
                }
            }

            // Only units with a Pick behavior pick items up; the others walk to the item.
            var pickBehavior = unitComponent.GetBehavior(Enums.Behavior.Pick) as PickBehavior;

            if (interactive != null)
            {
                var interactBehavior = unitComponent.GetBehavior(Enums.Behavior.Interact) as InteractBehavior;
                interactBehavior.SetInteractive(interactive);

                unitComponent.ActivateBehavior(interactBehavior);

                Command.Instance.CreateMarker(Color.yellow);
            }
            else if (pickable != null && pickBehavior != null)
            {
                pickBehavior.SetPickable(pickable);

                unitComponent.ActivateBehavior(pickBehavior);

                Command.Instance.CreateMarker(Color.yellow);
            }
            else
            {
                var moveBehavior = unitComponent.GetBehavior(Enums.Behavior.Move) as MoveBehavior;
                moveBehavior.SetDestinationNode(destinationNode);

                unitComponent.ActivateBehavior(moveBehavior);

                Command.Instance.CreateMarker(Color.green);
            }

            ActionContainer.Instance.ResetSelectedActionGroup();
        }
    }
}
