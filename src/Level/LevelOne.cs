/*
 * Sets up a level's scene objects and then watches for victory or defeat. Start collects every
 * non-active player as an enemy, gives the captain two potions, sets two hunters guarding fixed
 * map nodes and locks three peasants out of selection. Opening a cell door sends its peasants to
 * the armor rack. When a move ends, MoveFinished erases the peasant and places a footman, or a
 * ranger for peasant-2, on its node. Update periodically runs UpdateGameState and shows the end
 * screen.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Backpack;
using Assets.Scripts.Map;
using Assets.Scripts.Objects;
using Assets.Scripts.Units;
using Assets.Scripts.Utils;

namespace Assets.Scripts.Level
{
	public class LevelOne : MonoBehaviour
	{
		/// <summary>
		/// Seconds between game-state checks. checkTime adds up frame time toward it.
		/// </summary>
		public float checkInterval = 5f;
		public float checkTime;

		private Player _activePlayer;
		private List<Player> _enemyPlayers = new List<Player>();

		public void Start()
		{

			gameObject.AddComponent<Seeker>();

			_activePlayer = Command.Instance.ActivePlayer;
			List<Player> players = Command.Instance.Players;
			// Every player not marked Active counts as an enemy in UpdateGameState.
			foreach (Player p in players)
			{
				if (!p.Active)
					_enemyPlayers.Add(p);
			}

			// Both doors share one handler, which dispatches on the door's object name.
			GameObject.Find("cell-doors-1").GetComponent<Interactive>().AddInteractDelegate(CellDoorsOneOpened);
			GameObject.Find("cell-doors-2").GetComponent<Interactive>().AddInteractDelegate(CellDoorsOneOpened);

			//Get the players captain
			SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon");
			GameObject captain = GameObject.Find("captain");
			captain.GetComponent<Unit>().Backpack.AddItem(new GameObject().AddComponent<HealthPotionItem>());
			captain.GetComponent<Unit>().Backpack.AddItem(new GameObject().AddComponent<HealthPotionLargeItem>());

			Command.Instance.CameraControl.SetOnPosition(new Vector2(captain.transform.position.x, captain.transform.position.y));

			//Block behavior for hunters on fist guard post.
			GameObject hunter = GameObject.Find("hunter-guarding-1");
			Unit unit = hunter.GetComponent<Unit>();
			GuardBehavior behavior = unit.GetBehavior(Enums.Behavior.Guard) as GuardBehavior;
			unit.ActivateBehavior(behavior);
			behavior.AddNode(Map.Map.Instance.GetNode(20, 22));

			//Block behavior for hunters on second guard post.
			hunter = GameObject.Find("hunter-guarding-2");
			unit = hunter.GetComponent<Unit>();
			behavior = unit.GetBehavior(Enums.Behavior.Guard) as GuardBehavior;
			unit.ActivateBehavior(behavior);
			behavior.AddNode(Map.Map.Instance.GetNode(20, 21));

			//Disable selection for peasants
			GameObject peasant = GameObject.Find("peasant-1");
			peasant.GetComponent<Unit>().CanBeSelected = false;
			peasant = GameObject.Find("peasant-2");
			peasant.GetComponent<Unit>().CanBeSelected = false;
			peasant = GameObject.Find("peasant-3");
			peasant.GetComponent<Unit>().CanBeSelected = false;
		}

		public void CellDoorsOneOpened(Interactive interactive, Unit unit)
		{
			// Send peasant to get armor from rack
			switch (interactive.name)
			{
				case "cell-doors-1":
					_sendPeasantForArmor(GameObject.Find("peasant-1").GetComponent<Unit>());
					break;
				case "cell-doors-2":
					_sendPeasantForArmor(GameObject.Find("peasant-2").GetComponent<Unit>());
					_sendPeasantForArmor(GameObject.Find("peasant-3").GetComponent<Unit>());
					break;
			}
		}

		/// <summary>
		/// Sends the peasant to the armor rack's node and registers MoveFinished to run when that
		/// move ends.
		/// </summary>
		private void _sendPeasantForArmor(Unit peasant)
		{
			Placeable armorRack = GameObject.Find("rack_armor_for_peasant").GetComponent<Placeable>();
			MoveBehavior behavior = peasant.GetBehavior(Enums.Behavior.Move) as MoveBehavior;
			behavior.SetDestinationNode(armorRack.Node);
			behavior.AddBehaviorFinishDelegate(MoveFinished);
			peasant.ActivateBehavior(behavior);
		}

		/// <summary>
		/// Gets the peasant back from the finished behavior. Its node is read before the peasant is
		/// erased, and the soldier is placed on that node.
		/// </summary>
		public void MoveFinished(ABehavior behavior)
		{
			MoveBehavior mb = behavior as MoveBehavior;
			MovingObject peasant = mb.GetMovingObject();
			GameObject soldierPrefab = Resources.Load<GameObject>("Prefabs/Units/Human/Footman");

			if (peasant.name == "peasant-2")
			{
				soldierPrefab = Resources.Load<GameObject>("Prefabs/Units/Human/Ranger");
			}

			soldierPrefab.GetComponent<Unit>().SetPlayer(Command.Instance.ActivePlayer);

			// Get coordinates and erase peasant
			Node peasantNode = peasant.Node;
			Map.Map.Instance.EraseEditorGameObject(peasant.transform.position);

			Map.Map.Instance.PlaceObject(Instantiate(soldierPrefab), peasantNode);
		}

		public void Update()
		{
			checkTime += Time.deltaTime;
			// With the default 5 s interval the state is checked about once every 5 seconds, not
			// each frame, until the game is won or lost; then the end screen shows.
			if (checkInterval < checkTime && Command.Instance.GameState == GameState.None)
			{
				UpdateGameState();
				checkTime = 0.0f;
				if (Command.Instance.GameState == GameState.Victory)
					Command.Instance.Victory();
				if (Command.Instance.GameState == GameState.Defeat)
					Command.Instance.Defeat();
			}
		}

		/// <summary>
		/// Sets Defeat when the active player has no units, and Victory when no enemy has any,
		/// which also holds when there are no enemies. The Victory check runs second, so Victory is
		/// the final state if both hold.
		/// </summary>
		public void UpdateGameState()
		{
			if (_activePlayer.GetUnits().Count == 0)
				Command.Instance.GameState = GameState.Defeat;

			bool won = true;
			foreach (Player p in _enemyPlayers)
			{
				if (p.GetUnits().Count > 0)
					won = false;
			}

			if (won)
				Command.Instance.GameState = GameState.Victory;

		}

	}

}
