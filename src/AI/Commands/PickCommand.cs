/*
 * Picks up a Pickable for the unit on the first update and finishes straight away. The constructor
 * only caches the unit's Unit component and the item's Pickable component.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Objects;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI.Commands
{
    public class PickCommand : ACommand 
    {
        private Unit _unit;
        private Pickable _pickable;

        public PickCommand(GameObject parentGameObject, ABehavior behavior, Pickable pickableGameObject)
            : base(parentGameObject, behavior)
        {
            _unit = parentGameObject.GetComponent<Unit>();
            _pickable = pickableGameObject.GetComponent<Pickable>();
        }

        public override string GetName()
        {
            return "pick";
        }

        protected override void CommandUpdate()
        {
            _pickable.Pick(_unit);
            Finish();
        }

    }
}
