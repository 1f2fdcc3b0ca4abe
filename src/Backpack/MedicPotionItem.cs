using Assets.Scripts.Utils;
using UnityEngine.UI;

namespace Assets.Scripts.Backpack
{
    /// <summary>
    /// Quest item; a level script takes it out of the backpack when it is given to the medic.
    /// </summary>
    public class MedicPotionItem : BackpackItem
    {
        public override void Init()
        {
            this.Label = "Medical Potion";
            this.Description = "A cure for the wounded";
            gameObject.AddComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "item_medic_potion_icon");
        }

        public override bool Use()
        {
            return false;
        }
    }
}
