/*
 * A Storable whose interaction records the unit and then places its objects at once, with no
 * opening animation.
 */
using Assets.Scripts.Units;

namespace Assets.Scripts.Objects
{
    using UnityEngine;
    
    public class Bookshelf : Storable
    {
        public new void Awake()
        {
            base.Awake();
        }

        public override void Interact(Unit unit)
        {
            Interacted(unit);
            this.placeObjects();
        }
    }
}
