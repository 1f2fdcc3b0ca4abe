/*
 * A pickup labelled "Sword" on hover; picking it creates a new object named Sword carrying a
 * SwordItem for the backpack.
 */
using Assets.Scripts.Backpack;
using UnityEngine;

namespace Assets.Scripts.Objects.Items
{
    public class Sword : Pickable
    {
        protected override void _init()
        {
            base._init();
            _title = "Sword";
        }

        public override BackpackItem GetObject()
        {
            var item = new GameObject();
            item.name = "Sword";
            return item.AddComponent<SwordItem>();
        }
    }
}
