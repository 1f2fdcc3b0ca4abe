using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.Actions.Building
{
    /// <summary>
    /// Base class for building buttons that train a unit from UnitTemplate.
    /// </summary>
    public abstract class CreateUnitAction : UiAction
    {
        public GameObject UnitTemplate;

        protected CreateUnitAction()
        {

        }

        /// <summary>
        /// Only one building is grouped and acts per click.
        /// </summary>
        public override void Init()
        {
            GroupedBy = ActionGroupable.Single;
            PerformedBy = ActionPerform.Single;
        }    

        /// <summary>
        /// Hands UnitTemplate to the building's BuildUnitBehavior, which pays for the unit, trains
        /// it and sends it to the building's Destination.
        /// </summary>
        public override void Activate()
        {
            var building = GetParentGameObject().GetComponent<Buildings.Building>();

            var buildUnitBehavior = building.GetBehavior(Enums.Behavior.BuildUnit) as BuildUnitBehavior;
            buildUnitBehavior.SetUnit(UnitTemplate);

            building.ActivateBehavior(buildUnitBehavior);
        }

        /// <summary>
        /// An action that waits for a right-click trains the unit with the clicked node as the
        /// building's Destination.
        /// </summary>
        public override void Action(Map.Node destinationNode, RaycastHit2D[] hits)
        {
            GetParentGameObject().GetComponent<Buildings.Building>().Destination = destinationNode.Position;

            Activate();

            ActionContainer.Instance.ResetSelectedActionGroup();
        }
    }
}
