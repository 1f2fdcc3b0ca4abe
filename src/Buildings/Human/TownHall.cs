using Assets.Scripts.Actions.Building.Human;
using Assets.Scripts.Map;
using Assets.Scripts.Utils;
using UnityEngine.UI;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Buildings.Human
{
    /// <summary>
    /// Serves as the main building and also counts as a population provider.
    /// </summary>
    public class TownHall : Building, IMainBuilding, IPopulationProvider
    {
        protected override void Init()
        {
            this.Width = 4;
            this.Height = 4;
            this.Name = "townhall";
            this.Icon.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "townhall_icon");
        }

        protected override void AddUIActions()
        {
            this.AddUiAction<CreatePeasantAction>();
        }

        public int GetProvidedPopulation()
        {
            // Provides 10 population, twice what a farm gives.
            return 10;
        }
    }
}
