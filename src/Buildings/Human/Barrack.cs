/*
 * Human barracks: a 3 by 3 building whose Init sets its icon and registers two construction
 * sprites plus a finished sprite from one sheet. It offers archer and footman creation in the UI
 * and registers a BuildUnit behavior.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Actions.Building.Human;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Buildings.Human
{
    public class Barrack : Building
    {
        protected override void Init()
        {
            this.Width = 3;
            this.Height = 3;

            this.Icon.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "barracks_icon");

            // Construction shows the sheet's first two sprites, then the finished building.
            var sprites = Resources.LoadAll<Sprite>("Sprites/buildings/human/barrack");
            // The sheet must hold at least three sprites. With two stages, Build shows each stage
            // for half of BuildingTime, counted in whole seconds.
            this.AddSprite(sprites[0]);
            this.AddSprite(sprites[1]);
            this.SetFinalSprite(sprites[2]);
        }

        protected override void AddUIActions()
        {
            this.AddUiAction<CreateArcherAction>();
            this.AddUiAction<CreateFootmanAction>();
        }

        protected override void DefineBehaviors()
        {
            // Registers a behavior built around this game object under the BuildUnit key;
            // LumberMill and TownHall register the same one.
            this.AddBehavior(Enums.Behavior.BuildUnit, new BuildUnitBehavior(gameObject));

        }
    }
}
