using Assets.Scripts.Utils;
using UnityEngine.UI;

namespace Assets.Scripts.Backpack
{
    /// <summary>
    /// Quest item; a level script takes it out of the backpack when it opens a door.
    /// </summary>
    public class KeyItem : BackpackItem
    {
        public override void Init()
        {
            this.Label = "Key";
            this.Description = "Opens a locked door";
            gameObject.AddComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "item_key_icon");
        }

        public override bool Use()
        {
            return false;
        }
    }
}
