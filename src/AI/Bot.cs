/*
 * Drives a computer opponent: on Start it attaches a SpawnNode to three named scene objects, and
 * each frame it advances two timers. Every 240 seconds the group strength, starting at 2, rises by
 * one on all spawn nodes. Every 15 seconds each spawn node that has waited longer than a random
 * 110 to 129 seconds spawns a group, which is sent to capture a random room of the active player.
 */
using System.Collections.Generic;
using Assets.Scripts.Environment;
using Assets.Scripts.Map;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Assets.Scripts.AI {
	public class Bot : MonoBehaviour {
		private Player _player;

		private List<AttackGroup> _attackGroups = new List<AttackGroup>();

		private List<SpawnNode> _spawnNodes = new List<SpawnNode>();
		
		private List<GameObject> _unitTemplates = new List<GameObject>();
		
		private int _strengthLevel = 2;

		private float _strengthLevelDuration;

		private float _checkSpawnDuration;
		
		private void Start() {
			_player = GetComponent<Player>();

			InitSpawnNodes();
		}

		public void InitSpawnNodes() {
			// GameObject.Find returns null when no object has the name, so a missing spawn object
			// throws here.
			_initSpawnNode(GameObject.Find("event_spawn_1").GetComponent<Placeable>());
			_initSpawnNode(GameObject.Find("event_spawn_2").GetComponent<Placeable>());
			_initSpawnNode(GameObject.Find("event_spawn_3").GetComponent<Placeable>());
		}
		
		private void _initSpawnNode(Placeable placeable) {
			SpawnNode spawnNode = placeable.gameObject.AddComponent<SpawnNode>();
			
			spawnNode.SetNode(placeable.Node);
			spawnNode.SetPlayer(_player);
			
			_spawnNodes.Add(spawnNode);
		}
		
		public void Update() {
			_strengthLevelDuration += Time.deltaTime;

			// Timers are set to 0 rather than reduced by the period, so the overshoot of the frame
			// that crosses the limit is dropped.
			if (_strengthLevelDuration > 240) {
				_strengthLevelDuration = 0;
				IncreaseLevel();
			}
			
			_checkSpawnDuration += Time.deltaTime;

			if (_checkSpawnDuration > 15) {
				_checkSpawnDuration = 0;

				_checkSpawn();
			}
		}

		private void _checkSpawn() {
			foreach (SpawnNode spawnNode in _spawnNodes) {
				// The integer Range excludes its upper bound, and a fresh value is drawn for each
				// node on each check.
				if (spawnNode.GetTimeSinceLastSpawn() > UnityEngine.Random.Range(110, 130)) {
					TaskFinished(spawnNode.SpawnGroup());
				}
			}
		}

		private void IncreaseLevel() {
			_strengthLevel++;
			
			foreach (SpawnNode spawnNode in _spawnNodes) {
				spawnNode.SetGroupStrength(_strengthLevel);
			}
		}
		
		public void TaskFinished(AttackGroup attackGroup) {
			List<Room> rooms = RoomManager.Instance.GetRoomsForPlayer(Command.Instance.ActivePlayer);
			if (rooms.Count > 0) {
				// Range excludes rooms.Count, so the index is always valid; with no rooms the
				// group gets no order.
				int random = Random.Range(0,rooms.Count);
				attackGroup.CaptureRoom(rooms[random]);
			}
		}
		
		public void TaskFailed(AttackGroup group) {
		}
	}
}
