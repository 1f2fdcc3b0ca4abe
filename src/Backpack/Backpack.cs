using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Backpack
{
    /// <summary>
    /// The items one unit carries. Level scripts find an item by its GameObject's name, e.g.
    /// "WizardKey", "Key" or "Gem".
    /// </summary>
    public class Backpack
    {
        public List<BackpackItem> Items = new List<BackpackItem>();

        private readonly Selectable _owner;

        public Backpack(Selectable owner)
        {
            _owner = owner;
        }

        public void AddItem(BackpackItem item)
        {
            item.Owner = _owner;
            Items.Add(item);
        }

        /// <summary>
        /// Returns the index of the first item with that name, or -1 when none is carried.
        /// </summary>
        public int HasItem(string name)
        {
            return Items.FindIndex(item => item.name == name);
        }

        /// <summary>
        /// Takes the item out of the backpack and destroys it, as when a key is used on a door.
        /// </summary>
        public void Remove(int index)
        {
            Object.Destroy(Items[index].gameObject);
            Items.RemoveAt(index);
        }
    }
}
