/*
 * Defines an item with only a passive effect: Init sets its text and icon, Use returns false, and
 * the HP hook adds 50.
 */
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Backpack
{
    public class RingItem : BackpackItem
    {
        public override void Init()
        {
            this.Label = "Emerald Ring";
            this.Description = "Adds 50 to maximum HP";
            gameObject.AddComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "item_ring_icon");
        }

        public override bool Use()
        {
            return false;
        }

        /// <summary>
        /// Adds to the incoming change instead of replacing it, so 20 becomes 70; HP is not read.
        /// </summary>
        public override int getHPChange(float HP, int HPChange)
        {
            return HPChange + 50;
        }
    }
}
