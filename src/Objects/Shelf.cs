/*
 * Interactive storage: when used, it places copies of its stored prefabs on free nodes near itself
 * and then records the interaction. Interact does not check CanBeInteracted, so every call spawns
 * a new set.
 */
using Assets.Scripts.Map;
using Assets.Scripts.Units;
using Pathfinding;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class Shelf : Storable
    {
        public void Awake()
        {
            base.Awake();
        }

        public override void Interact(Unit unit)
        {
            Open();
            Interacted(unit);
        }

        private void Open()
        {
           placeObjects();
        }

        public void Update()
        {
        }
    }
}
