/*
 * Human lumber mill: a 3 by 3 building named "lumbermill" with an icon, two construction sprites
 * and a finished sprite. It offers peasant creation in the UI and registers a BuildUnit behavior.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Actions.Building.Human;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Buildings.Human
{
    public class LumberMill : Building
    {
        protected override void Init()
        {
            this.Width = 3;
            this.Height = 3;
            // Barrack does not set a Name in its Init; the lumber mill and the town hall each set
            // their own.
            this.Name = "lumbermill";

            this.Icon.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "lumbermill_icon");

            // Construction shows the sheet's first two sprites, then the finished building.
            var sprites = Resources.LoadAll<Sprite>("Sprites/buildings/human/lumbermill");
            // Sprites 0 and 1 each cover half of BuildingTime in whole-second slots; sprite 2
            // appears when Build ends. The sheet needs at least three sprites.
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
            // Barrack and TownHall do.
            this.AddBehavior(Enums.Behavior.BuildUnit, new BuildUnitBehavior(gameObject));
        }

    }
}
