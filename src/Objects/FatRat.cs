/*
 * An Interactive that, after the base interaction, puts a new key item named WizardKey into the
 * unit's backpack and destroys itself.
 */
using Assets.Scripts.Backpack;
using Assets.Scripts.Units;
using UnityEngine;


namespace Assets.Scripts.Objects
{
    public class FatRat : Interactive
    {
        public override void Interact(Unit unit)
        {
            base.Interact(unit);
            var key = new GameObject();
            key.AddComponent<KeyItem>();

            key.name = "WizardKey";

            unit.Backpack.AddItem(key.GetComponent<KeyItem>());

            Destroy(gameObject);
        }
    }
}
