using Assets.Scripts.Utils;
using UnityEngine.UI;

namespace Assets.Scripts.Backpack
{
    /// <summary>
    /// Quest item; a level script checks for it in the backpack.
    /// </summary>
    public class GemItem : BackpackItem
    {
        public override void Init()
        {
            this.Label = "Gem of Order";
            this.Description = "Return it to the Circle of Power";
            gameObject.AddComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "item_gem_icon");
        }

        public override bool Use()
        {
            return false;
        }
    }
}
