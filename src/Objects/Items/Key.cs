/*
 * A pickup labelled "Key" on hover; picking it creates a new object named Key carrying a KeyItem
 * that goes into the backpack.
 */
using Assets.Scripts.Backpack;
using UnityEngine;

namespace Assets.Scripts.Objects.Items
{
    public class Key : Pickable
    {
        protected override void _init()
        {
            base._init();
            _title = "Key";
        }

        public override BackpackItem GetObject()
        {
            var item = new GameObject();
            item.name = "Key";
            return item.AddComponent<KeyItem>();
        }
    }
}
