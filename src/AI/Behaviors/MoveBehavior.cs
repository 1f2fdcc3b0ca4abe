/*
 * Moves a unit to one destination node, issuing a MoveCommand whenever none is active, and
 * finishes the behavior once a command ends close enough to the goal.
 */
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using UnityEngine;

using Node = Assets.Scripts.Map.Node;

namespace Assets.Scripts.AI.Behaviors {
	public class MoveBehavior : ABehavior {
		private readonly MovingObject _movable;
		
		private Assets.Scripts.Map.Node _destinationNode;
		
		public MoveBehavior(GameObject parentGameObject) : base(parentGameObject) {
			Type = Enums.Behavior.Move;
			
			_movable = parentGameObject.GetComponent<MovingObject>();
		}

		/// <summary>
		/// Clears any running command so the next Update starts a move toward the new node.
		/// </summary>
		public void SetDestinationNode(Node destinationNode) {
			ResetCommand();
			
			_destinationNode = destinationNode;
		}
		
		public MovingObject GetMovingObject() {
			return _movable;
		}
		
		public override void Update() {
			if (!HasCommand()) {
				SetCommand(new MoveCommand(_movable.gameObject, this, _destinationNode));
			}
			
			UpdateCommand();
		}
		
		public override void CommandFinished(ACommand command) {
			// Arrival is judged on the unit's map node, not its transform, and any stop within 1.5
			// units counts; when farther away the behavior stays active and Update issues a new
			// move once no command is held.
			if (Vector3.Distance(_movable.GetNode().Position, _destinationNode.Position) <= 1.5) {
				Finish();
			}
			
			base.CommandFinished(command);
		}

		protected override void BehaviorStart() {
			base.BehaviorStart();
			
			ResetCommand();
		}

		protected override void BehaviorEnd() {
			base.BehaviorEnd();
			
			ResetCommand();
		}
		
		public override EResourceType GetResourceForBehavior() {
			throw new System.NotSupportedException();
		}
	}
}
