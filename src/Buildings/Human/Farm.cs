/*
 * Human farm: a 2 by 2 building that supplies 5 population through IPopulationProvider. Its Init
 * sets only its size and icon.
 */
using Assets.Scripts.Map;
using Assets.Scripts.Utils;
using UnityEngine.UI;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Buildings.Human
{
    public class Farm : Building, IPopulationProvider
    {
        public int GetProvidedPopulation()
        {
            return 5;
        }

        protected override void Init()
        {
            this.Width = 2;
            this.Height = 2;

            this.Icon.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "farm_icon");
        }
    }
}
