using System;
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
        /// Overrides the base Update because this constructor path never sets _resourceType. The
        /// base Update would therefore read the enum's default value.
        /// </summary>
        public override void Update()
        {
            String resourceText = _player.RpManager.GetUsedPopulationLimit() + "/" + _player.RpManager.GetPopulationLimit();
            _resourceText.GetComponent<Text>().text = resourceText;
        }
        
    }

}
