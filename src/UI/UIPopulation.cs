using Assets.Scripts.Supplies;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    /// <summary>
    /// Shows the population counter as used over limit, for example "12/20".
    /// </summary>
    public class UIPopulation : UIResource
    {
        public UIPopulation(Player player, GameObject UIParent, int position) : base(player, UIParent, position, EResourceType.POPULATION)
        {
        }

        /// <summary>
        /// Overrides the base Update: population has no single stat, it shows used over limit.
        /// </summary>
        public override void Update()
        {
            _resourceText.GetComponent<Text>().text = _player.RpManager.GetUsedPopulationLimit() + "/" + _player.RpManager.GetPopulationLimit();
        }
        
    }

}
