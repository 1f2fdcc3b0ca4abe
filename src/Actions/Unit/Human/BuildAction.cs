using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;

namespace Assets.Scripts.Actions.Unit.Human
{
    /// <summary>
    /// Base class for peasant buttons: the peasant walks to the clicked node and builds Building
    /// there (BuildBehavior). Only one of the selected peasants builds.
    /// </summary>
    public abstract class BuildAction : UiAction
    {
        protected Enums.Building Building;

        public override void Init()
        {
            GroupedBy = ActionGroupable.Group;
            PerformedBy = ActionPerform.Single;

            ActivatedBehaviors.Add(Enums.Behavior.Build);
        }

        public override Sprite GetSprite()
        {
            return SpriteManager.Instance.GetSprite(Enums.Race.Human, "build_icon");
        }

        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            // A site whose cells are taken is refused, before anything is paid.
            if (!Map.Map.Instance.IsObjectPlaceable(Resources.Load<GameObject>("Prefabs/Building/Human/" + Building), destinationNode))
            {
                return;
            }

            var unitComponent = GetParentGameObject().GetComponent<Units.Unit>();

            unitComponent.DeactivateActiveBehavior();

            var buildBehavior = unitComponent.GetBehavior(Enums.Behavior.Build) as BuildBehavior;
            buildBehavior.SetBuilding(Building, destinationNode);

            unitComponent.ActivateBehavior(buildBehavior);

            Command.Instance.CreateMarker(Color.green);

            ActionContainer.Instance.ResetSelectedActionGroup();
        }
    }
}
