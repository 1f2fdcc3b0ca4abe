/*
 * Runs a peasant's gold loop between a mine and the nearest town hall as a state machine: Moving,
 * EnterMine, Mining, LeaveMine, ReturningResources, StoringResources and Reset, then back to Idle.
 * Update only acts in Idle, where it picks the trip by whether the peasant is full. Every later
 * step is taken in CommandFinished when the running command ends. Move targets are free nodes
 * within 3 of the mine or hall node, searched from the peasant's current node, and a missing mine
 * or hall deactivates the behavior.
 */
using Assets.Scripts.AI.Commands;
using Assets.Scripts.Buildings;
using Assets.Scripts.Enums;
using Assets.Scripts.Map;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Human;
using UnityEngine;
using Mine = Assets.Scripts.Supplies.Mine;

namespace Assets.Scripts.AI.Behaviors {
	public class MineBehavior : ABehavior {
		public enum MineState {
			Idle,
			Moving,
			EnterMine,
			Mining,
			LeaveMine,
			ReturningResources,
			StoringResources,
			Reset
		}
		
		private Mine _mine;

		private Buildings.Building _townHall;

		private MineState _state;
		
		public MineBehavior(GameObject parentGameObject) : base(parentGameObject) {
			Type = Enums.Behavior.Mine;
			
			_setState(MineState.Idle);
		}
		
		/// <summary>
		/// The hall found here is replaced on later trips, since Idle and LeaveMine look it up
		/// again from the peasant's position.
		/// </summary>
		public void SetMine(Mine mine) {
			_mine = mine;
			_townHall = Map.Map.Instance.FindClosestBuilding(ParentGameObject.transform.position, "townhall");
		}

		public override void Update() {
			if (_mine == null) {
				Deactivate();
				
				return;
			}
			
			switch (_state) {
				case MineState.Idle:
					// Finishing here calls CommandFinished while the state is still Idle, which
					// does nothing, so no transition fires.
					if (HasCommand()) {
						GetCommand().Finish();
					}
					
					// A peasant that is already full, for example one reset to Idle while still
					// carrying gold, heads to the hall before going to the mine.
					if (ParentGameObject.GetComponent<Peasant>().HasReachedCapacity(GetResourceForBehavior())) {
						_townHall = Map.Map.Instance.FindClosestBuilding(ParentGameObject.transform.position, "townhall");
						
						if (_townHall == null) {
							Deactivate();
							
							break;
						}
						
						_setState(MineState.ReturningResources);
						
						SetCommand(new MoveCommand(ParentGameObject, this, Map.Map.Instance.FindClosestFreeNodeFrom(_townHall.GetNode(), 3, Map.Map.Instance.GetNodeFromVector(ParentGameObject.transform.position))));
					} else if (_mine != null) {
						_setState(MineState.Moving);
						
						SetCommand(new MoveCommand(ParentGameObject, this, Map.Map.Instance.FindClosestFreeNodeFrom(_mine.GetNode(), 3, Map.Map.Instance.GetNodeFromVector(ParentGameObject.transform.position))));
					} else {
						Deactivate();
						
						break;
					}
					break;
			}

			if (HasCommand()) {
				UpdateCommand();
			}
		}
		
		public override void CommandDismissed(ACommand command) {
			base.CommandDismissed(command);
		}
		
		public override void CommandStarted(ACommand command) {
			base.CommandStarted(command);
		}
		
		/// <summary>
		/// The current state tells which command just ended, and that chooses the next one; one
		/// trip finishes move, enter, mine, leave, move, enter and leave, each advancing one state.
		/// </summary>
		public override void CommandFinished(ACommand command) {
			base.CommandFinished(command);
			
			switch (_state) {
				case MineState.Idle:
					break;
				
				case MineState.Moving:
					if (_mine != null) {
						// A move that stopped 3 or more units from the mine is retried from the
						// peasant's new position rather than entering.
						if (Vector3.Distance(ParentGameObject.transform.position, _mine.gameObject.transform.position) < 3) {
							SetCommand(new EnterBuildingCommand(ParentGameObject, this, _mine.gameObject));
							
							_setState(MineState.EnterMine);
						} else {
							if (_mine != null) {
								_setState(MineState.Moving);
						
								SetCommand(new MoveCommand(ParentGameObject, this, Map.Map.Instance.FindClosestFreeNodeFrom(_mine.GetNode(), 3, Map.Map.Instance.GetNodeFromVector(ParentGameObject.transform.position))));
							} else {
								Deactivate();
								
								return;
							}
						}
					}
					break;
				
				case MineState.EnterMine:
					// The peasant is inside the mine once the enter command ends, so mining starts
					// from there.
					SetCommand(new MineCommand(ParentGameObject, this, _mine.gameObject));
					
							
					_setState(MineState.Mining);

					break;

				case MineState.Mining:
					SetCommand(new LeaveBuildingCommand(ParentGameObject, this, _mine.gameObject));
					
					_setState(MineState.LeaveMine);
					break;
				
				case MineState.LeaveMine:
					
					// Looked up again because the hall stored earlier may be gone or no longer the
					// nearest to the mine.
					_townHall = Map.Map.Instance.FindClosestBuilding(ParentGameObject.transform.position, "townhall");
						
					if (_townHall == null) {
						Deactivate();
						
						return;
					}
					
					_setState(MineState.ReturningResources);
					
					SetCommand(new MoveCommand(ParentGameObject, this, Map.Map.Instance.FindClosestFreeNodeFrom(_townHall.GetNode(), 3, Map.Map.Instance.GetNodeFromVector(ParentGameObject.transform.position))));
					
					break;
				
				case MineState.ReturningResources:
					if (_townHall != null) {
						// Same 3-unit rule as at the mine; when farther away, the hall is looked
						// up again and the move retried.
						if (Vector3.Distance(ParentGameObject.transform.position, _townHall.gameObject.transform.position) < 3) {
							SetCommand(new EnterBuildingCommand(ParentGameObject, this, _townHall.gameObject));
							// Gold goes to the peasant's player when it arrives, before the
							// enter command completes. The carried amount is then reset so the
							// same load cannot be counted twice.
							SelectableGameObject.GetPlayer().RpManager.AddResource(GetResourceForBehavior(), ParentGameObject.GetComponent<Peasant>().GetResourceCarrying(GetResourceForBehavior()));
							ParentGameObject.GetComponent<Peasant>().ResetResourceCarrying(GetResourceForBehavior());
							
							_setState(MineState.StoringResources);
						} else {
							_townHall = Map.Map.Instance.FindClosestBuilding(ParentGameObject.transform.position, "townhall");
						
							if (_townHall == null) {
								Deactivate();
						
								return;
							}
					
							_setState(MineState.ReturningResources);
					
							SetCommand(new MoveCommand(ParentGameObject, this, Map.Map.Instance.FindClosestFreeNodeFrom(_townHall.GetNode(), 3, Map.Map.Instance.GetNodeFromVector(ParentGameObject.transform.position))));
						}
					} else {
						// The hall is gone: Idle takes the load to the nearest hall left, or ends the trips.
						_setState(MineState.Idle);
					}
					
					break;

				case MineState.StoringResources:
					// The hall is destroyed while the peasant is inside: it steps out where it went in,
					// and Idle starts the next trip.
					if (_townHall == null) {
						ParentGameObject.GetComponent<Peasant>().LeaveBuilding();
						_setState(MineState.Idle);
						break;
					}
					SetCommand(new LeaveBuildingCommand(ParentGameObject, this, _townHall.gameObject));
					
					_setState(MineState.Reset);
					
					break;
				// Reached when the hall's LeaveBuildingCommand ends; Idle then starts the next
				// trip on the following Update, with the carried gold already reset, so it goes to
				// the mine.
				case MineState.Reset:
					_setState(MineState.Idle);
					break;
			}
		}

		protected override void BehaviorStart() {
			_behaviorReset();
		}

		protected override void BehaviorEnd() {
			_behaviorReset();
		}

		/// <summary>
		/// Shared by start and end so that each activation begins in Idle with no command, while
		/// _mine and _townHall are kept.
		/// </summary>
		private void _behaviorReset() {
			ResetCommand();
			
			_setState(MineState.Idle);
		}
		
		private bool _isState(MineState state) {
			return _state == state;
		}

		private void _setState(MineState state) {
			_state = state;
		}

		public override EResourceType GetResourceForBehavior() {
			return EResourceType.GOLD;
		}
	}
}
