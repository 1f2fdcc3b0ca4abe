using UnityEngine;

namespace Assets.Scripts.Backpack
{
    /// <summary>
    /// An item a unit carries in its backpack. Subclasses set Label, Description and an Image icon
    /// in Init; passive items change the owner's stats through the get*Change methods, which
    /// Selectable folds over all carried items.
    /// </summary>
    public abstract class BackpackItem : MonoBehaviour
    {
        public string Label;
        public string Description;

        /// <summary>
        /// The unit carrying the item, set by Backpack.AddItem.
        /// </summary>
        public Selectable Owner;

        public void Awake()
        {
            Init();
        }

        public abstract void Init();

        /// <summary>
        /// Uses the item from the backpack panel. True means it is used up and the panel destroys
        /// it; passive and quest items return false and stay.
        /// </summary>
        public abstract bool Use();

        /// <summary>
        /// The base versions pass the change from earlier items on unchanged.
        /// </summary>
        public virtual int getHPChange(float HP, int HPChange)
        {
            return HPChange;
        }

        public virtual int getDamageChange(float Damage, int DamageChange)
        {
            return DamageChange;
        }

        public virtual int getDefenseChange(int Defense, int DefenseChange)
        {
            return DefenseChange;
        }
    }
}
