using System.Collections.Generic;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Environment;
using Assets.Scripts.Map;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.AI {
	/// <summary>
	/// Units of a bot player sent together at a room. They attack-move into it, fighting what they
	/// meet on the way, and stay there until their player has captured it. The group then asks
	/// its player's Bot for the next task, and tells the Bot the task failed once all its units
	/// are gone.
	/// </summary>
	public class AttackGroup {
		private readonly Player _player;

		private readonly List<Unit> _units;

		private Room _room;

		public AttackGroup(Player player, List<Unit> units) {
			_player = player;
			_units = units;

			// A dying unit is removed from its player, which reports it here.
			_player.AddUnitRemovedDelegate(new Player.UnitRemoved(_unitRemoved));
		}

		public void AddUnit(Unit unit) {
			_units.Add(unit);
		}

		/// <summary>
		/// Sends every unit to its own free node inside the room's BoxCollider2D, the middle ones
		/// first, so that the room counts them when they arrive.
		/// </summary>
		public void CaptureRoom(Room room) {
			if (_room != null) {
				_room.RemoveRoomCapturedDelegate(new Room.RoomCapturedDelegate(_roomCaptured));
			}
			_room = room;
			_room.AddRoomCapturedDelegate(new Room.RoomCapturedDelegate(_roomCaptured));

			List<Node> nodes = _freeNodesInRoom(room);
			for (int i = 0; i < _units.Count; i++) {
				AttackMoveBehavior attackMoveBehavior = _units[i].GetBehavior(Enums.Behavior.AttackMove) as AttackMoveBehavior;
				attackMoveBehavior.SetDestinationNode(nodes[i % nodes.Count]);
				_units[i].ActivateBehavior(attackMoveBehavior);
			}
		}

		/// <summary>
		/// The walkable nodes whose middle lies inside the room, sorted by distance from its
		/// centre. A room with none gives its centre node, which MoveCommand swaps for a free
		/// neighbour.
		/// </summary>
		private List<Node> _freeNodesInRoom(Room room) {
			Bounds bounds = room.GetComponent<BoxCollider2D>().bounds;
			List<Node> nodes = new List<Node>();

			for (int x = (int)bounds.min.x; x <= (int)bounds.max.x; x++) {
				for (int y = (int)bounds.min.y; y <= (int)bounds.max.y; y++) {
					Node node = Map.Map.Instance.GetNode(x, y);
					if (node != null && node.IsWalkable() && bounds.Contains(new Vector3(node.Position.x, node.Position.y, bounds.center.z))) {
						nodes.Add(node);
					}
				}
			}

			if (nodes.Count == 0) {
				nodes.Add(Map.Map.Instance.GetNodeFromVector(bounds.center));
			}

			nodes.Sort((node1, node2) => Vector3.Distance(node1.Position, bounds.center).CompareTo(Vector3.Distance(node2.Position, bounds.center)));
			return nodes;
		}

		private void _roomCaptured(Room room, Player player) {
			if (player != _player) {
				return;
			}

			room.RemoveRoomCapturedDelegate(new Room.RoomCapturedDelegate(_roomCaptured));
			_room = null;
			_player.Bot.TaskFinished(this);
		}

		private void _unitRemoved(Unit unit) {
			if (!_units.Remove(unit) || _units.Count > 0) {
				return;
			}

			_player.RemoveUnitRemovedDelegate(new Player.UnitRemoved(_unitRemoved));
			if (_room != null) {
				_room.RemoveRoomCapturedDelegate(new Room.RoomCapturedDelegate(_roomCaptured));
				_room = null;
			}
			_player.Bot.TaskFailed(this);
		}
	}
}
