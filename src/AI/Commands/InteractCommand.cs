/*
 * Calls Interact on the target object with the unit and finishes, all within its first update.
 */
using UnityEngine;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Objects;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;

namespace Assets.Scripts.AI.Commands {
	public class InteractCommand : ACommand {
		private readonly Unit _unit;
		
		private readonly Interactive _interactive;

		public InteractCommand(GameObject parentGameObject, ABehavior behavior, Interactive interactiveGameObject) : base(parentGameObject, behavior) {
			_unit = parentGameObject.GetComponent<Unit>();

			_interactive = interactiveGameObject.GetComponent<Interactive>();
		}

		/// <summary>
		/// Overrides the name instead of setting Name, so behaviors that check for "interact" match
		/// this command.
		/// </summary>
		public override string GetName() {
			return "interact";
		}

		protected override void CommandUpdate() {
			_interactive.Interact(_unit);
			
			Finish();
		}
	}
}
