/*
 * A pickup titled "Gem of Order" in its hover label; picking it creates a new object named Gem
 * holding a GemItem for the backpack.
 */
using Assets.Scripts.Backpack;
using UnityEngine;

namespace Assets.Scripts.Objects.Items
{
    public class Gem : Pickable
    {
        protected override void _init()
        {
            base._init();
            _title = "Gem of Order";
        }

        public override BackpackItem GetObject()
        {
            var item = new GameObject();
            item.name = "Gem";
            return item.AddComponent<GemItem>();
        }
    }
}
