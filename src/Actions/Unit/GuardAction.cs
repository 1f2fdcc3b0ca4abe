using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Unit
{
    /// <summary>
    /// Patrols between the unit's node and the clicked node, fighting the intruders it meets.
    /// </summary>
    public class GuardAction : UiAction
    {
        public GuardAction()
        {
        }

        public override void Init()
        {
            GroupedBy = ActionGroupable.All;
            PerformedBy = ActionPerform.All;
            Position = 3;
            Shortcut = KeyCode.G;
            Description = "Patrol between the current position and the destination, attacking enemies on the way";
            Label = "Guard";

            ActivatedBehaviors.Add(Enums.Behavior.Guard);
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "guard_icon");
        }

        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            var unitComponent = GetParentGameObject().GetComponent<Units.Unit>();

            unitComponent.DeactivateActiveBehavior();

            var guardBehavior = unitComponent.GetBehavior(Enums.Behavior.Guard) as GuardBehavior;

            unitComponent.ActivateBehavior(guardBehavior);

            // Activation clears the patrol, so the node is added afterwards, as the level scripts
            // do.
            guardBehavior.AddNode(destinationNode);

            Command.Instance.CreateMarker(Color.green);

            ActionContainer.Instance.ResetSelectedActionGroup();
        }
    }
}
