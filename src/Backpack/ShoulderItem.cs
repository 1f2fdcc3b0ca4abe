/*
 * Defines an item with only a passive effect: Init sets its text and icon, Use returns false, and
 * the defense hook adds 1.
 */
using Assets.Scripts.Enums;
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Backpack
{
    public class ShoulderItem : BackpackItem
    {
        public override void Init()
        {
            this.Label = "Heavy Shoulders";
            this.Description = "Increases defense by 1";
            gameObject.AddComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "item_shoulders_icon");
        }

        public override bool Use()
        {
            return false;
        }

        /// <summary>
        /// Adds to the incoming change instead of replacing it, so 2 becomes 3; Defense is not
        /// read.
        /// </summary>
        public override int getDefenseChange(int Defense, int DefenseChange)
        {
            return DefenseChange + 1;
        }
    }
}
