/*
 * Walks a unit to an interactive object, then runs one InteractCommand on it and deactivates once
 * that command finishes. A move is issued while the unit is more than 1.6 units away, and a
 * finished move that stopped within 2 units also counts as arrival.
 */
using Assets.Scripts.Objects;
using UnityEngine;
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using Mine = Assets.Scripts.Supplies.Mine;

namespace Assets.Scripts.AI.Behaviors {
	public class InteractBehavior : ABehavior {
		private readonly Unit _unit;

		private Interactive _interactive;

		private int _step;

		private bool _interact;
		
		public InteractBehavior(GameObject parentGameObject) : base(parentGameObject) {
			_unit = parentGameObject.GetComponent<Unit>();
		}

		public void SetInteractive(Interactive interactive) {
			// The behavior type is set each time a target is given, not in the constructor.
			Type = Enums.Behavior.Interact;
			
			ResetCommand();
			
			_interact = false;
			
			_interactive = interactive;
		}
		
		public override void Update() {
			if (_interactive == null) {
				Deactivate();
				
				return;
			}
			
			UpdateCommand();
			
			// Once _interact is true it stays set until SetInteractive, so no further move is
			// issued even if the distance grows again.
			if (Vector3.Distance(_interactive.transform.position, _unit.transform.position) > 1.6) {
				// While a move is still running, the lower check also fails, so the frame only
				// advances that move.
				if (!HasCommand() && !_interact) {
					SetCommand(new MoveCommand(_unit.gameObject, this, _interactive.GetNode()));
					
					return;
				}
			} else {
				_interact = true;
			}
			
			if (!HasCommand() && _interact) {
				SetCommand(new InteractCommand(_unit.gameObject, this, _interactive));
			}
		}
		
		public override void CommandFinished(ACommand command) {
			if (command.GetName() == "move" && Vector3.Distance(_interactive.transform.position, _unit.transform.position) < 2) {
				_interact = true;
			}
			
			// Matches the name returned by InteractCommand.GetName.
			if (command.GetName() == "interact") {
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
