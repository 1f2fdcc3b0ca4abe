/*
 * Walks a unit to a pickable object until it is within 1.4 units, then runs a PickCommand on it
 * and deactivates once that command finishes.
 */
using Assets.Scripts.Objects;
using UnityEngine;
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;

namespace Assets.Scripts.AI.Behaviors {
	public class PickBehavior : ABehavior {
		private readonly Unit _unit;

		private Pickable _pickable;

		private int _step;

		private bool _pick;
		
		public PickBehavior(GameObject parentGameObject) : base(parentGameObject) {
			_unit = parentGameObject.GetComponent<Unit>();
		}

		public void SetPickable(Pickable pickable) {
			// The type is set to Interact, not a separate pick type, each time a pickable is
			// given.
			Type = Enums.Behavior.Interact;
			
			ResetCommand();
			
			_pick = false;
			
			_pickable = pickable;
		}
		
		public override void Update() {
			if (_pickable == null) {
				Deactivate();
				
				return;
			}
			
			UpdateCommand();
			
			// Once _pick is true no further move is issued, even if the object ends up farther
			// away.
			if (Vector3.Distance(_pickable.transform.position, _unit.transform.position) > 1.4) {
				if (!HasCommand() && !_pick) {
					SetCommand(new MoveCommand(_unit.gameObject, this, _pickable.GetNode()));
					
					return;
				}
			} else {
				_pick = true;
			}
			
			if (!HasCommand() && _pick) {
				SetCommand(new PickCommand(_unit.gameObject, this, _pickable));
			}
		}
		
		public override void CommandFinished(ACommand command) {
			// A finished move within 2 units also counts as arrival, a looser bound than the 1.4
			// used in Update.
			if (command.GetName() == "move" && Vector3.Distance(_pickable.transform.position, _unit.transform.position) < 2) {
				_pick = true;
			}
			
			// Deactivation depends on the finished command reporting the name "pick".
			if (command.GetName() == "pick") {
				Deactivate();
			}
			
			base.CommandFinished(command);
		}
		
		protected override void BehaviorEnd() {
			ResetCommand();
		}
		
		protected override void BehaviorStart() {
			ResetCommand();
		}

		public override EResourceType GetResourceForBehavior() {
			throw new System.NotSupportedException();
		}
	}
}
