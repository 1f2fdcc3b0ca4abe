using Assets.Scripts.Utils;
using UnityEngine.UI;

namespace Assets.Scripts.Backpack
{
    /// <summary>
    /// Small potion that heals its owner once.
    /// </summary>
    public class HealthPotionItem : BackpackItem
    {
        protected int HitPoints = 100;

        public override void Init()
        {
            this.Label = "Health Potion";
            this.Description = "Restores 100 HP";
            gameObject.AddComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "item_health_small_icon");
        }

        /// <summary>
        /// Heals the owner and is used up: it leaves the backpack, and the backpack panel destroys it.
        /// </summary>
        public override bool Use()
        {
            Owner.ChangeHp(HitPoints);
            Owner.Backpack.Items.Remove(this);
            return true;
        }
    }
}
