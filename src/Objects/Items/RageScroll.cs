using Assets.Scripts.Backpack;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Objects.Items
{
    /// <summary>
    /// World pickup titled "Scroll of Rage"; it becomes a RageScrollItem in the backpack.
    /// </summary>
    public class RageScroll : Pickable
    {
        protected override void _init()
        {
            base._init();
            _title = "Scroll of Rage";
        }

        public override BackpackItem GetObject()
        {
            var item = new GameObject();
            item.name = "RageScroll";

            var itemIcons = Resources.LoadAll<Sprite>("Sprites/icons");
            var image = item.AddComponent<Image>();
            // Uses the tenth sprite of the icon sheet, so the sheet must hold at least ten
            // sprites.
            image.sprite = itemIcons[9];
            return item.AddComponent<RageScrollItem>();
        }
    }
}
