using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Unit.Human
{
    /// <summary>
    /// A peasant walks to the clicked node and builds a Lumber Mill there (BuildBehavior).
    /// Only one of the selected peasants builds.
    /// </summary>
    public class BuildLumberMillAction : UiAction
    {
        public BuildLumberMillAction()
        {
        }

        public override void Init()
        {
            GroupedBy = ActionGroupable.Group;
            PerformedBy = ActionPerform.Single;
            Position = 7;
            Shortcut = KeyCode.L;
            Description = "Build a Lumber Mill at the destination";
            Label = "Build Lumber Mill";

            ActivatedBehaviors.Add(Enums.Behavior.Build);
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "build_icon");
        }

        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            var unitComponent = GetParentGameObject().GetComponent<Units.Unit>();

            unitComponent.DeactivateActiveBehavior();

            var buildBehavior = unitComponent.GetBehavior(Enums.Behavior.Build) as BuildBehavior;
            buildBehavior.SetBuilding(Enums.Building.LumberMill, destinationNode);

            unitComponent.ActivateBehavior(buildBehavior);

            Command.Instance.CreateMarker(Color.green);

            ActionContainer.Instance.ResetSelectedActionGroup();
        }
    }
}
