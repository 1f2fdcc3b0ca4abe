/*
 * A pickup shown as "Medical Potion" on hover; picking it creates a new object named
 * MedicPotionItem holding a MedicPotionItem for the backpack.
 */
using Assets.Scripts.Backpack;
using UnityEngine;

namespace Assets.Scripts.Objects.Items
{
    public class MedicPotion : Pickable
    {
        protected override void _init()
        {
            base._init();
            _title = "Medical Potion";
        }

        public override BackpackItem GetObject()
        {
            var item = new GameObject();
            item.name = "MedicPotionItem";
            return item.AddComponent<MedicPotionItem>();
        }
    }
}
