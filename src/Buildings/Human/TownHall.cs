/*
 * Human town hall: a 4 by 4 building named "townhall" that is both IMainBuilding and
 * IPopulationProvider, supplying 10 population. It uses the same three-sprite construction sheet
 * pattern and the same BuildUnit behavior as the other buildings, and it offers peasant creation.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Actions.Building.Human;
using Assets.Scripts.Map;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Buildings.Human
{
    public class TownHall : Building, IMainBuilding, IPopulationProvider
    {
        protected override void Init()
        {
            this.Width = 4;
            this.Height = 4;
            this.Name = "townhall";
            this.Icon.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "townhall_icon");

            // Construction shows the sheet's first two sprites, then the finished building.
            var sprites = Resources.LoadAll<Sprite>("Sprites/buildings/human/townhall");
            // The sheet needs at least three sprites; the first two divide BuildingTime between
            // them during construction.
            this.AddSprite(sprites[0]);
            this.AddSprite(sprites[1]);
            this.SetFinalSprite(sprites[2]);
        }

        protected override void AddUIActions()
        {
            this.AddUiAction<CreatePeasantAction>();
        }

        protected override void DefineBehaviors()
        {
            // Registers a behavior built around this game object under the BuildUnit key, as
            // Barrack and LumberMill do.
            this.AddBehavior(Enums.Behavior.BuildUnit, new BuildUnitBehavior(gameObject));
        }

        public int GetProvidedPopulation()
        {
            // Twice the farm's 5.
            return 10;
        }
    }
}
