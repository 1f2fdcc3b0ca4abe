using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Unit.Human
{
    /// <summary>
    /// A peasant walks to the clicked node and builds a Town Hall there (BuildBehavior).
    /// Only one of the selected peasants builds.
    /// </summary>
    public class BuildTownHallAction : UiAction
    {
        public BuildTownHallAction()
        {
        }

        public override void Init()
        {
            GroupedBy = ActionGroupable.Group;
            PerformedBy = ActionPerform.Single;
            Position = 5;
            Shortcut = KeyCode.T;
            Description = "Build a Town Hall at the destination";
            Label = "Build Town Hall";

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
            buildBehavior.SetBuilding(Enums.Building.TownHall, destinationNode);

            unitComponent.ActivateBehavior(buildBehavior);

            Command.Instance.CreateMarker(Color.green);

            ActionContainer.Instance.ResetSelectedActionGroup();
        }
    }
}
