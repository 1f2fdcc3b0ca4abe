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
    }
}
