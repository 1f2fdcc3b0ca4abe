/*
 * A pickup labelled "Shoulders" on hover; picking it creates a new object named Shoulders carrying
 * a ShoulderItem for the backpack.
 */
using Assets.Scripts.Backpack;
using UnityEngine;

namespace Assets.Scripts.Objects.Items
{
    public class Shoulder : Pickable
    {
        protected override void _init()
        {
            base._init();
            _title = "Shoulders";
        }

        public override BackpackItem GetObject()
        {
            var item = new GameObject();
            item.name = "Shoulders";
            return item.AddComponent<ShoulderItem>();
        }
    }
}
