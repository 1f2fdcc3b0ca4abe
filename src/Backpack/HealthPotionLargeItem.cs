using Assets.Scripts.Utils;
using UnityEngine.UI;

namespace Assets.Scripts.Backpack
{
    /// <summary>
    /// Large potion that heals its owner once, twice as much as the small one.
    /// </summary>
    public class HealthPotionLargeItem : HealthPotionItem
    {
        public override void Init()
        {
            this.Label = "Large Health Potion";
            this.Description = "Restores 200 HP";
            gameObject.AddComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "item_health_large_icon");
            HitPoints = 200;
        }
    }
}
