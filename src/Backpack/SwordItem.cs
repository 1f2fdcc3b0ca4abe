/*
 * Defines an item with only a passive effect: Init sets its text and icon, Use returns false, and
 * the damage hook adds 5.
 */
using Assets.Scripts.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Backpack
{
    public class SwordItem : BackpackItem
    {

        public override void Init()
        {
            this.Label = "Captains Sword";
            this.Description = "Increases damage by 5";
            gameObject.AddComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "item_sword_icon");
        }

        public override bool Use()
        {
            return false;
        }

        /// <summary>
        /// Adds to the incoming change instead of replacing it, so 3 becomes 8; Damage is not read.
        /// </summary>
        public override int getDamageChange(float Damage, int DamageChange)
        {
            return DamageChange + 5;
        }

    }
}
