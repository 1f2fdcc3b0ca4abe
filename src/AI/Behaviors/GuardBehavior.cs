/*
 * Patrols a looping route of map nodes and switches to attacking whenever the unit's
 * AttackResolver reports a target. Each frame, Update checks the states in a fixed order: it first
 * drops a dead or missing target back to Idle, then looks for a new target while Idle or Moving.
 * Next it issues the next patrol move when no command is running, and last it drives the attack.
 * All moves and attacks share the single command slot of the base class.
 */
using Assets.Scripts.AI.Commands;
using Assets.Scripts.AI.Resolver;
using Assets.Scripts.Enums;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using UnityEngine;
using System.Collections.Generic;

namespace Assets.Scripts.AI.Behaviors {
	public class GuardBehavior : AbstractAttackBehavior {
		public enum State {
			Idle,
			Moving,
			Attacking
		}
		
		private Node _destinationNode;
		private List<Node> _nodes;
		
		private GuardBehavior.State _state;
		
		private int _index;

		public GuardBehavior(GameObject parentGameObject) : base(parentGameObject) {
			Type = Behavior.Guard;
			_behaviorReset();
		}

		/// <summary>
		/// The first added node is preceded by the unit's current node and _index starts at 1, so
		/// the route returns to where the patrol began; adding A then B gives [start, A, B] and
		/// moves go A, B, start, A.
		/// </summary>
		public void AddNode(Node node) {
			if (_nodes.Count == 0) {
				_nodes.Add( Owner.GetNode());
				_index = 1;
			}
			
			_nodes.Add(node);
		}

		public override void Update() {
			if (_isState(GuardBehavior.State.Attacking)) {
				if (Target == null || Target.HitPoints <= 0) {
					if (HasCommand()) {
						GetCommand().Finish();
					}
					
					_setState(GuardBehavior.State.Idle);
				}
			}
			
			if (_isState(GuardBehavior.State.Idle) || _isState(GuardBehavior.State.Moving)) {
				if (SetNewTarget()) {
					_setState(GuardBehavior.State.Attacking);
				}
			}
			
			if (_isState(GuardBehavior.State.Moving) || _isState(GuardBehavior.State.Idle)) {
				if (!HasCommand() && _nodes.Count > 0) {
					// Wraps to the first node once the last one has been issued.
					if (_index == _nodes.Count) {
						_index = 0;
					}
					
					// Only reached with no running command, so a target found this frame has
					// already moved the state to Attacking and skipped this block.
					SetCommand(new MoveCommand(Owner.gameObject, this, _nodes[_index]));
					_index++;

					_setState(GuardBehavior.State.Moving);
				}
			}

			// Each check that returns true ends the frame early, so UpdateCommand is also skipped
			// on that frame.
			if (_isState(GuardBehavior.State.Attacking)) {
				if (CheckBusy()) {
					return;
				}

				if (MoveTowardsTarget()) {
					return;
				}

				if (CheckTargetPositionChange()) {
					return;
				}

				if (CheckStopMovement()) {
					return;
				}
				
				Attack();
			}

			UpdateCommand();
		}
		
		protected override bool SetNewTarget() {
			Selectable selectable = Owner.GetComponent<AttackResolver>().findBestTarget();
			if (selectable == null) {
				return false;
			}
			
			Unit unit = selectable.GetComponent<Unit>();
			if (unit == null) {
				return false;
			}

			// The patrol move is finished before the target is taken, so the attack does not
			// compete with a running move.
			if (HasCommand()) {
				GetCommand().Finish();
			}
			
			Target = unit;
			
			return true;
		}

		private bool _isState(GuardBehavior.State state) {
			return _state == state;
		}
		
		private void _setState(GuardBehavior.State state) {
			_state = state;
		}
		
		protected override void BehaviorStart() {
			_behaviorReset();
		}

		protected override void BehaviorEnd() {
			_behaviorReset();
		}

		/// <summary>
		/// Start and end both clear the route, so nodes added before either call are dropped.
		/// </summary>
		private void _behaviorReset() {
			ResetCommand();
			
			_nodes = new List<Node>();
			
			_index = 0;
			
			_setState(GuardBehavior.State.Idle);
		}
		
		public override EResourceType GetResourceForBehavior() {
			throw new System.NotSupportedException();
		}
	}
}
