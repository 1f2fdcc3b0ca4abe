/*
 * Scripts a level's story events on scene objects that it finds by name. Start spawns guarding
 * enemy units, runs the captain's timed retreat, wires torches, levers, magic doors and trigger
 * zones to handlers, and subscribes to the ambush zones. The first collider that enters an ambush
 * zone spawns both armies and a set of wounded allied units, and puts a marker on the medic. The
 * medic quest then moves through MedicQuestState: a first talk starts it, Update polls the
 * captain's backpack for the potion, and a second talk heals the wounded. Fades of the light in
 * and out around the spike-trap area share the _lightFade counter, so a newer fade stops an older
 * one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Backpack;
using Assets.Scripts.Map;
using Assets.Scripts.Objects;
using Assets.Scripts.UI;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Human;
using Assets.Scripts.Utils;
using Assets.Scripts.Spells.Buffs;
using Event = Assets.Scripts.Objects.Event;


namespace Assets.Scripts.Level
{

	public class LevelDemo : MonoBehaviour
	{
		/// <summary>
		/// Taken from Command in Start. The hero retreat, the ambush camera and the light fades all
		/// act through it.
		/// </summary>
		private CameraControl _cameraControl;
		/// <summary>
		/// Maps a torch's object name to the names of the fake spike traps whose marks it controls.
		/// _initSpikeTrap fills it and _trapTorchInteracted reads it.
		/// </summary>
		private Dictionary<string, string[]> _spikeTraps = new Dictionary<string, string[]>();

		/// <summary>
		/// Set by the first AmbushTrigger call, so the three ambush zones spawn units only once
		/// between them.
		/// </summary>
		private bool _ambushTriggered;
		/// <summary>
		/// The wounded units spawned by the ambush, which are healed when the potion is handed
		/// over.
		/// </summary>
		private List<Unit> _woundedUnits = new List<Unit>();

		/// <summary>
		/// The scene's "Captain". Its backpack is the one the medic quest checks for the potion.
		/// </summary>
		private Captain _hero;

		/// <summary>
		/// Assigned only during the ambush. _updateMedicQuest reads it only in the Started state,
		/// which comes after that.
		/// </summary>
		private Interactive _medic;

		/// <summary>
		/// Latched by the first unit entering any spike start zone and never reset, so the doors
		/// close and the light fades out only once.
		/// </summary>
		private bool _spikeTrapAreaEntered;
		// Counts the light fades started; a fade stops once a later one has started.
		private int _lightFade;

		/// <summary>
		/// _medicInteract moves it from None to Started and from PotionRetrieved to PotionGiven.
		/// _updateMedicQuest moves it from Started to PotionRetrieved. No step goes back.
		/// </summary>
		private MedicQuestState _medicQuestState;

		public enum MedicQuestState
		{
			None,
			Started,
			PotionRetrieved,
			PotionGiven
		}

		public void Start()
		{
			_medicQuestState = MedicQuestState.None;
			_cameraControl = Command.Instance.CameraControl;

			_initSpikeTraps();
			// Runs after _cameraControl is set, because _initHero centres the camera on the
			// captain.
			_initRetreat();

			ListenAmbushEvent();

			// Registered as a before-interact delegate, so magicDoorsInteracted sets CanOpen ahead
			// of the door's own interaction.
			GameObject.Find("magic_doors_trap").GetComponent<Interactive>().AddBeforeInteractDelegate(magicDoorsInteracted);
			// Shows a sleep marker 0.4 units above the fat rat.
			ExclamationManager.Instance.Add(GameObject.Find("fat_rat").GetComponent<Placeable>(), ExclamationType.Sleep, new Vector3(0, 0.4f, 0));

			GameObject.Find("lever_hidden_doors_1").GetComponent<Interactive>().AddInteractDelegate(wizardRoomsHiddenExitLever);

		}

		/// <summary>
		/// Opens both hidden doors of the wizard rooms on every use of the lever. The lever and the
		/// unit are not checked.
		/// </summary>
		public void wizardRoomsHiddenExitLever(Interactive interactive, Unit unit)
		{
			GameObject.Find("hidden_doors_1").GetComponent<HiddenDoors>().Open();
			GameObject.Find("hidden_doors_2").GetComponent<HiddenDoors>().Open();
		}

		/// <summary>
		/// HasItem returns the item's index, or -1 if it is absent. With the key, the doors may
		/// open and the key is removed, so a later pass needs another key. Without it, the doors
		/// stay shut and Fire at the unit's node with the unit as target.
		/// </summary>
		public void magicDoorsInteracted(Interactive interactive, Unit unit)
		{
			int idx = unit.Backpack.HasItem("WizardKey");
			if (idx > -1)
			{
				interactive.GetComponent<MagicDoors>().CanOpen = true;
				unit.Backpack.Remove(idx);
			}
			else
			{
				interactive.GetComponent<MagicDoors>().CanOpen = false;
				interactive.GetComponent<MagicDoors>().Fire(unit.Node, unit);
			}
		}

		public void Update()
		{
			// Nothing here reports the potion pickup, so the medic quest detects it by polling the
			// backpack every frame.
			_updateMedicQuest();
		}


		/// <summary>
		/// Spawns one unit of unitPrefab for each named Event object, on that Event's node and
		/// owned by player. It returns the units in the order of names, and an empty array spawns
		/// nothing.
		/// </summary>
		private List<Unit> _placeUnits(string[] names, GameObject unitPrefab, Player player)
		{
			List<Unit> units = new List<Unit>();

			for (int i = 0; i < names.Length; i++)
			{
				Node node = GameObject.Find(names[i]).GetComponent<Event>().Node;
				GameObject g = Instantiate(unitPrefab);

				g.GetComponent<Unit>().SetPlayer(player);
				g.GetComponent<Unit>().CheckTime = 2.0f;
				Map.Map.Instance.PlaceObject(g, node);
				units.Add(g.GetComponent<Unit>());
			}

			return units;
		}


		private void _initRetreat()
		{
			// Each route maps the name of a spawn Event to the name of the Event whose node the
			// guard is also given.
			Dictionary<string, string> lancerRoute = new Dictionary<string, string>();
			Dictionary<string, string> hunterRoute = new Dictionary<string, string>();
			Dictionary<string, string> necromancerRoute = new Dictionary<string, string>();

			GameObject hunterPrefab = Resources.Load<GameObject>("Prefabs/Units/Chaos/Hunter");
			GameObject lancerPrefab = Resources.Load<GameObject>("Prefabs/Units/Chaos/Lancer");
			GameObject necromancerPrefab = Resources.Load<GameObject>("Prefabs/Units/Chaos/Necromancer");

			// The enemy is taken to be the first player in Command's list, as in AmbushTrigger.
			Player enemyPlayer = Command.Instance.Players[0];

			//Guarding lancers
			lancerRoute.Add("event_guard_lancer_start_1", "event_guard_lancer_end_1");
			lancerRoute.Add("event_guard_lancer_start_2", "event_guard_lancer_end_2");
			lancerRoute.Add("event_guard_lancer_start_3", "event_guard_lancer_end_3");
			lancerRoute.Add("event_guard_lancer_start_4", "event_guard_lancer_end_4");
			lancerRoute.Add("event_guard_lancer_start_5", "event_guard_lancer_end_5");

			//Guardig hnters
			hunterRoute.Add("event_guard_hunter_start_1", "event_guard_hunter_end_1");
			hunterRoute.Add("event_guard_hunter_start_2", "event_guard_hunter_end_2");

			necromancerRoute.Add("event_guard_necromancer_start_1", "event_guard_necromancer_end_1");
			necromancerRoute.Add("event_guard_necromancer_start_2", "event_guard_necromancer_end_2");

			_placeGuardingUnits(lancerRoute, lancerPrefab, enemyPlayer);
			_placeGuardingUnits(hunterRoute, hunterPrefab, enemyPlayer);
			_placeGuardingUnits(necromancerRoute, necromancerPrefab, enemyPlayer);

			// The captain's retreat starts only after all the guards are placed.
			_initHero();
		}

		/// <summary>
		/// Locks the captain out of selection, centres the camera on it and starts the delayed
		/// retreat. It also subscribes _heroRetreated to the end marker, which unlocks the captain
		/// on arrival.
		/// </summary>
		private void _initHero()
		{
			//Captain retreat
			_hero = GameObject.Find("Captain").GetComponent<Captain>();
			_hero.CanBeSelected = false;
			_cameraControl.SetOnPosition(_hero.transform.position);

			StartCoroutine(_heroRetreat());

			GameObject.Find("event_captain_end").GetComponent<Event>().addEnterSubscriber(_heroRetreated);
		}

		/// <summary>
		/// Runs for any collider that enters the end marker, without checking that it is the
		/// captain. It restores selection, then shuts and locks the retreat doors behind.
		/// </summary>
		private void _heroRetreated(Collider2D collider)
		{
			_hero.CanBeSelected = true;
			GameObject.Find("wooden_doors_retreat").GetComponent<Doors>().Close();
			GameObject.Find("wooden_doors_retreat").GetComponent<Doors>().CanBeOpened = false;

			MessageContainer.Instance.addMessage(SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Captain", "I need to find another way out of here...", 3.0f);

		}

		/// <summary>
		/// Adds up frame time until it passes 8 seconds, which is about 481 frames at 60 frames a
		/// second. It then sends the captain to event_captain_end with its Move behavior.
		/// </summary>
		private IEnumerator _heroRetreat()
		{
			float time = 0.0f;
			while (time <= 8.0f)
			{
				time += Time.deltaTime;
				yield return null;
			}

			MessageContainer.Instance.addMessage(SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon"), "Footman", "We cannot hold them anymore, you must retreat!", 3.0f);

			// Clears whatever the captain is doing before the move is configured and activated.
			_hero.ResetActiveBehavior();

			MoveBehavior moveBehavior = _hero.GetBehavior(Enums.Behavior.Move) as MoveBehavior;
			moveBehavior.SetDestinationNode(GameObject.Find("event_captain_end").GetComponent<Event>().Node);
			_hero.ActivateBehavior(moveBehavior);

		}


		/// <summary>
		/// Works like _placeUnits, but each key names the spawn Event. The value names the Event
		/// whose node is added to the unit's Guard behavior once that behavior is active.
		/// </summary>
		private List<Unit> _placeGuardingUnits(Dictionary<string, string> positions, GameObject unitPrefab, Player player)
		{
			List<Unit> units = new List<Unit>();

			foreach (KeyValuePair<string, string> position in positions)
			{
				Node node = GameObject.Find(position.Key).GetComponent<Event>().Node;
				GameObject g = Instantiate(unitPrefab);

				g.GetComponent<Unit>().SetPlayer(player);
				g.GetComponent<Unit>().CheckTime = 2.0f;
				Map.Map.Instance.PlaceObject(g, node);
				units.Add(g.GetComponent<Unit>());

				//Activate block behavior
				Unit u = g.GetComponent<Unit>();
				GuardBehavior behavior = u.GetBehavior(Enums.Behavior.Guard) as GuardBehavior;
				u.ActivateBehavior(behavior);

				behavior.AddNode(GameObject.Find(position.Value).GetComponent<Event>().Node);
			}

			return units;
		}

		/// <summary>
		/// Three torches control groups of 7, 4 and 3 fake traps. Three start zones darken the area
		/// and two end zones light it again.
		/// </summary>
		private void _initSpikeTraps()
		{
			_initSpikeTrap("trap_torch_1", new[] { "spike_trap_fake_1", "spike_trap_fake_2", "spike_trap_fake_3", "spike_trap_fake_4", "spike_trap_fake_5", "spike_trap_fake_6", "spike_trap_fake_7" });
			_initSpikeTrap("trap_torch_2", new[] { "spike_trap_fake_8", "spike_trap_fake_9", "spike_trap_fake_10", "spike_trap_fake_11" });
			_initSpikeTrap("trap_torch_3", new[] { "spike_trap_fake_12", "spike_trap_fake_13", "spike_trap_fake_14" });

			GameObject.Find("event_spikes_start_1").GetComponent<Event>().addEnterSubscriber(_enterSpikeTrapsArea);
			GameObject.Find("event_spikes_start_2").GetComponent<Event>().addEnterSubscriber(_enterSpikeTrapsArea);
			GameObject.Find("event_spikes_start_3").GetComponent<Event>().addEnterSubscriber(_enterSpikeTrapsArea);

			GameObject.Find("event_spikes_end_1").GetComponent<Event>().addEnterSubscriber(_leaveSpikeTrapsArea);
			GameObject.Find("event_spikes_end_2").GetComponent<Event>().addEnterSubscriber(_leaveSpikeTrapsArea);


			GameObject.Find("lever_hidden_doors_2").GetComponent<Interactive>().AddInteractDelegate(_spikeTrapEntranceLever);

		}

		/// <summary>
		/// Reopens hidden_doors_3, the doors that _enterSpikeTrapsArea closes once a unit enters
		/// the trap area.
		/// </summary>
		public void _spikeTrapEntranceLever(Interactive interactive, Unit unit)
		{
			GameObject.Find("hidden_doors_3").GetComponent<HiddenDoors>().Open();
		}

		/// <summary>
		/// The torch's object name is the key _trapTorchInteracted looks up later, so it must equal
		/// interactive.name for that torch.
		/// </summary>
		private void _initSpikeTrap(string torchName, string[] trapNames)
		{
			Torch torch = GameObject.Find(torchName).GetComponent<Torch>();
			torch.AddInteractDelegate(_trapTorchInteracted);
			_spikeTraps[torchName] = trapNames;
		}

		/// <summary>
		/// The dictionary indexer throws KeyNotFoundException for a torch name that _initSpikeTrap
		/// did not register.
		/// </summary>
		private void _trapTorchInteracted(Interactive interactive, Unit unit)
		{
			string[] trapNames = _spikeTraps[interactive.name];
			for (int i = 0; i < trapNames.Length; i++)
			{
				// Marks follow the torch state after the interaction: burning shows the fake
				// traps' marks, unlit hides them. The torch toggles after its delegates run.
				if (!interactive.GetComponent<Torch>().Burning)
				{
					GameObject.Find(trapNames[i]).GetComponent<SpikeTrapDud>().ShowMark();
				}
				else
				{
					GameObject.Find(trapNames[i]).GetComponent<SpikeTrapDud>().HideMark();
				}

			}
		}
		/// <summary>
		/// Only a collider carrying a Unit counts, and only the first such entry across the three
		/// start zones acts.
		/// </summary>
		private void _enterSpikeTrapsArea(Collider2D collider)
		{
			if (collider.gameObject.GetComponent<Unit>() != null && !_spikeTrapAreaEntered)
			{
				_spikeTrapAreaEntered = true;
				// Handed to HiddenDoors.Close in this order: first right, then down.
				Queue<Vector3> directions = new Queue<Vector3>();
				directions.Enqueue(new Vector3(1, 0, 0));
				directions.Enqueue(new Vector3(0, -1, 0));

				GameObject.Find("hidden_doors_3").GetComponent<HiddenDoors>().Close(directions);
				StartCoroutine(_lightOff());
			}
		}

		private void _leaveSpikeTrapsArea(Collider2D collider)
		{
			if (collider.gameObject.GetComponent<Unit>() != null)
			{
				// Every unit entering an end marker starts another fade-in, which takes over from
				// the fade running before it.
				StartCoroutine(_lightOn());
			}
		}

		/// <summary>
		/// Raises the light by 0.01 per frame until it reaches 0.5, which takes about 50 frames
		/// from 0. It stops early once a later fade increments _lightFade, and it leaves a light
		/// already above 0.5 unchanged.
		/// </summary>
		private IEnumerator _lightOn()
		{
			int fade = ++_lightFade;
			while (_cameraControl.Light.intensity < 0.5f && fade == _lightFade)
			{
				_cameraControl.Light.intensity += 0.01f;
				yield return null;
			}
		}

		/// <summary>
		/// Lowers the light by 0.01 per frame until it is 0 or below, which takes about 50 frames
		/// from 0.5. It stops early when another fade starts.
		/// </summary>
		private IEnumerator _lightOff()
		{
			int fade = ++_lightFade;
			while (_cameraControl.Light.intensity > 0.0f && fade == _lightFade)
			{
				_cameraControl.Light.intensity -= 0.01f;
				yield return null;
			}
		}

		/// <summary>
		/// Subscribes AmbushTrigger to all three ambush zones. When called from Start,
		/// _ambushTriggered is still false.
		/// </summary>
		private void ListenAmbushEvent()
		{
			if (!_ambushTriggered)
			{
				GameObject.Find("event_ambush_1").GetComponent<Event>().addEnterSubscriber(AmbushTrigger);
				GameObject.Find("event_ambush_2").GetComponent<Event>().addEnterSubscriber(AmbushTrigger);
				GameObject.Find("event_ambush_3").GetComponent<Event>().addEnterSubscriber(AmbushTrigger);
			}
		}

		/// <summary>
		/// Any collider entering any of the three zones calls this. The flag makes every later call
		/// return at once.
		/// </summary>
		private void AmbushTrigger(Collider2D collider)
		{
			if (_ambushTriggered)
			{
				return;
			}

			_ambushTriggered = true;

			GameObject footmanPrefab = Resources.Load<GameObject>("Prefabs/Units/Human/Footman");
			GameObject rangerPrefab = Resources.Load<GameObject>("Prefabs/Units/Human/Ranger");
			GameObject hunterPrefab = Resources.Load<GameObject>("Prefabs/Units/Chaos/Hunter");
			GameObject lancerPrefab = Resources.Load<GameObject>("Prefabs/Units/Chaos/Lancer");

			// Allied units go to the active player and enemy units go to Players[0].
			Player activePlayer = Command.Instance.ActivePlayer;
			Player enemyPlayer = Command.Instance.Players[0];

			string[] playerFootmanPositions = { "event_place_footman_1", "event_place_footman_2", "event_place_footman_3" };
			string[] playerRangerPositions = { "event_place_ranger_1", "event_place_ranger_2" };
			string[] enemyLancerPositions = { "event_place_lancer_1", "event_place_lancer_2", "event_place_lancer_3", "event_place_lancer_4" };
			string[] enemyHunterGuardPositions = { "event_place_hunter_1", "event_place_hunter_2", "event_place_hunter_3" };
			string[] enemyHunterReinforcementPositions = { "event_place_hunter_4", "event_place_hunter_5" };
			string[] trappedPositions = { "event_ambush_wounded_1", "event_ambush_wounded_2", "event_ambush_wounded_3" };

			_placeUnits(playerFootmanPositions, footmanPrefab, activePlayer);
			_placeUnits(playerRangerPositions, rangerPrefab, activePlayer);
			_placeUnits(enemyLancerPositions, lancerPrefab, enemyPlayer);
			_placeUnits(enemyHunterGuardPositions, hunterPrefab, enemyPlayer);

			// Only the two reinforcement hunters get orders: they attack-move onto the ambush
			// camera node. The other spawned units stay where they are placed.
			_setAmbushReinforcements(_placeUnits(enemyHunterReinforcementPositions, hunterPrefab, enemyPlayer));

			// Each wounded unit is drawn at random from these two prefabs.
			List<GameObject> playerPrefabs = new List<GameObject>();
			playerPrefabs.Add(rangerPrefab);
			playerPrefabs.Add(footmanPrefab);

			_woundedUnits = _placeWoundedUnits(trappedPositions, playerPrefabs, activePlayer);
			_setAmbushCamera();

			_medic = GameObject.Find("medic").GetComponent<Interactive>();
			_medic.AddInteractDelegate(_medicInteract);
			// This quest marker is removed at the first talk with the medic.
			ExclamationManager.Instance.Add(_medic.GetComponent<Placeable>(), ExclamationType.Mark);
		}

		private void _setAmbushReinforcements(List<Unit> units)
		{
			foreach (Unit unit in units)
			{
				AttackMoveBehavior behavior = unit.GetComponent<Unit>().GetBehavior(Enums.Behavior.AttackMove) as AttackMoveBehavior;
				behavior.SetDestinationNode(GameObject.Find("event_ambush_camera").GetComponent<Event>().Node);
				unit.GetComponent<Unit>().ActivateBehavior(behavior);
			}
		}

		/// <summary>
		/// Queues the two battle messages, then moves the camera to the ambush node.
		/// </summary>
		private void _setAmbushCamera()
		{
			MessageContainer.Instance.addMessage(SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon"), "Sergeant Gerolt", "Protect the wounded!", 3.0f);
			MessageContainer.Instance.addMessage(SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Lord Corwin", "Those men need our help, move to engage!", 3.0f);

			_cameraControl.SetOnPosition(GameObject.Find("event_ambush_camera").GetComponent<Event>().Node.Position);
		}

		/// <summary>
		/// Random.Range with ints excludes the upper bound, so the prefab index is 0 or 1 and the
		/// hit points are 1 to 19. Each unit gets a WoundedBuff and cannot be selected until
		/// healed.
		/// </summary>
		private List<Unit> _placeWoundedUnits(string[] names, List<GameObject> unitPrefabs, Player player)
		{
			List<Unit> units = new List<Unit>();

			for (int i = 0; i < names.Length; i++)
			{
				Node node = GameObject.Find(names[i]).GetComponent<Event>().Node;
				GameObject unitObject = Instantiate(unitPrefabs[Random.Range(0, unitPrefabs.Count)]);

				unitObject.GetComponent<Unit>().SetPlayer(player);
				unitObject.GetComponent<Unit>().CheckTime = 2.0f;
				unitObject.GetComponent<Unit>().HitPoints = Random.Range(1, 20);
				Map.Map.Instance.PlaceObject(unitObject, node);
				units.Add(unitObject.GetComponent<Unit>());

				//Make unit wounded
				GameObject woundedBuffObject = new GameObject();
				woundedBuffObject.name = "WoundedBuff";
				woundedBuffObject.AddComponent<WoundedBuff>();
				woundedBuffObject.AddComponent<SpriteRenderer>();
				woundedBuffObject.GetComponent<SpriteRenderer>().sortingLayerName = "Unit";
				// SetParent with worldPositionStays false puts the buff at the unit's origin. The
				// next line lifts it 0.8 units.
				woundedBuffObject.transform.SetParent(unitObject.transform, false);
				woundedBuffObject.transform.position += new Vector3(0.0f, 0.8f, 0.0f);
				unitObject.GetComponent<Unit>().AddBuff(woundedBuffObject.GetComponent<Buff>());

				//Disable selection for wounded
				unitObject.GetComponent<Unit>().CanBeSelected = false;
			}

			return units;
		}

		/// <summary>
		/// The two checks are separate, not else-if. A talk in None only starts the quest, because
		/// the state is then Started. A talk in Started does nothing, a talk in PotionRetrieved
		/// heals, and any talk after PotionGiven does nothing.
		/// </summary>
		private void _medicInteract(Interactive interactive, Unit unit)
		{
			if (_medicQuestState == MedicQuestState.None)
			{
				MessageContainer.Instance.addMessage(SpriteManager.Instance.GetSprite(Enums.Race.Human, "peasant_icon"), "Surgeon", "My Lord, this units are severely wounded.", 3.0f);
				MessageContainer.Instance.addMessage(SpriteManager.Instance.GetSprite(Enums.Race.Human, "peasant_icon"), "Surgeon", "You need to retrieve healing potions from alchemyst quarters. With it I should be able to heal these soldiers.", 10.0f);
				ExclamationManager.Instance.Remove(interactive.GetComponent<Placeable>());
				_medicQuestState = MedicQuestState.Started;
			}

			if (_medicQuestState == MedicQuestState.PotionRetrieved)
			{
				MessageContainer.Instance.addMessage(SpriteManager.Instance.GetSprite(Enums.Race.Human, "peasant_icon"), "Medic", "Thank you, this will help!.", 3.0f);

				_medicQuestState = MedicQuestState.PotionGiven;
				ExclamationManager.Instance.Remove(interactive.GetComponent<Placeable>());
				// Removes one potion. HasItem is called again to get its index.
				if (_hero.Backpack.HasItem("MedicPotionItem") > -1)
				{
					_hero.Backpack.Remove(_hero.Backpack.HasItem("MedicPotionItem"));
				}

				foreach (Unit u in _woundedUnits)
				{
					// Skips units destroyed since the ambush, since Unity's == reports a destroyed
					// object as null.
					if (u != null)
					{
						//Cure unit and enable selection
						u.RemoveAllBuffs();
						u.CanBeSelected = true;

						//Heal unit
						GameObject healBuffObject = new GameObject();
						healBuffObject.name = "HealBuff";
						healBuffObject.AddComponent<HealBuff>();
						healBuffObject.AddComponent<SpriteRenderer>();
						healBuffObject.GetComponent<SpriteRenderer>().sortingLayerName = "Unit";
						healBuffObject.transform.SetParent(u.transform, false);
						healBuffObject.transform.position += new Vector3(0.0f, 0.8f, 0.0f);
						u.GetComponent<Unit>().AddBuff(healBuffObject.GetComponent<Buff>());
					}

				}
			}
		}

		/// <summary>
		/// Only Started does work. Once the captain holds the potion, the medic gets a quest marker
		/// and the state moves to PotionRetrieved, so the next talk hands the potion over.
		/// </summary>
		private void _updateMedicQuest()
		{
			switch (_medicQuestState)
			{
				case MedicQuestState.None:
					break;
				case MedicQuestState.Started:
					if (_hero.Backpack.HasItem("MedicPotionItem") > -1)
					{
						ExclamationManager.Instance.Add(_medic.GetComponent<Placeable>(), ExclamationType.Quest);
						_medicQuestState = MedicQuestState.PotionRetrieved;
					}
					break;
				case MedicQuestState.PotionRetrieved:
					break;
				case MedicQuestState.PotionGiven:
					break;

			}
		}


	}
}
