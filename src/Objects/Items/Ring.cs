/*
 * A pickup labelled "Emerald Ring" on hover; picking it creates a new object named Ring carrying a
 * RingItem for the backpack.
 */
using Assets.Scripts.Backpack;
using UnityEngine;

namespace Assets.Scripts.Objects.Items
{
    public class Ring : Pickable
    {
        protected override void _init()
        {
            base._init();
            _title = "Emerald Ring";
        }

        public override BackpackItem GetObject()
        {
            var item = new GameObject();
            item.name = "Ring";
            return item.AddComponent<RingItem>();
        }
    }
}
