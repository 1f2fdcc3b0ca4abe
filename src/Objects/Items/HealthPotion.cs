/*
 * A pickup shown as "Health Potion" in its hover label; picking it creates a new object named
 * HealthPotion holding a HealthPotionItem for the backpack.
 */
using Assets.Scripts.Backpack;
using UnityEngine;

namespace Assets.Scripts.Objects.Items
{
    public class HealthPotion : Pickable
    {
        protected override void _init()
        {
            base._init();
            _title = "Health Potion";
        }

        public override BackpackItem GetObject()
        {
            var item = new GameObject();
            item.name = "HealthPotion";
            return item.AddComponent<HealthPotionItem>();
        }
    }
}
