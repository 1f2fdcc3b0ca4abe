/*
 * Runs one scripted level: an opening cutscene, a timed objective to fetch a gem and hold a
 * position, and a set of triggers on scene objects found by name. Start registers delegates on
 * rooms, doors, a lever and jail doors, then starts the intro. LateUpdate does several things each
 * frame: on its first call it puts peasants to work, it keeps the barrack training, and it either
 * advances the intro or counts level time and checks for defeat or victory. The intro and the two
 * quests move forward through boolean flags that are each set once. The prison chain only hooks
 * the inner cell doors after the outer jail doors have spawned the prisoners.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Map;
using Assets.Scripts.Environment;
using Assets.Scripts.Buildings.Human;
using Assets.Scripts.Objects;
using Assets.Scripts.UI;
using Assets.Scripts.Utils;
using UnityEngine;
using Assets.Scripts.Environment.Rooms;
using Assets.Scripts.Units;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units.Human;

namespace Assets.Scripts.Level
{
    /// <summary>
    /// Level script; it holds every flag the intro, the quests and the end-of-game checks share.
    /// </summary>
    public class LevelRooms : MonoBehaviour
    {
        /// <summary>
        /// Makes Init run only on the first LateUpdate rather than inside Start.
        /// </summary>
        private bool init;
        /// <summary>
        /// Filled in Start with two prefabs; LateUpdate picks one of them at random for each new
        /// barrack order.
        /// </summary>
        private List<GameObject> unitTemplates = new List<GameObject>();
        /// <summary>
        /// Latched by the first Defeat or Victory call, so _checkGameState stops checking after
        /// that.
        /// </summary>
        private bool _end = false;
        /// <summary>
        /// Set once the hero stands on the circle of power with the Gem; this turns a time-out from
        /// a defeat into a victory.
        /// </summary>
        private bool _hasReturned;
        private MiniMapMarker _storageMarker;
        private MiniMapMarker _prisonMarker;
        /// <summary>
        /// One-shot flag, cleared either by the 240-second announcement or by opening the storage
        /// doors first.
        /// </summary>
        private bool _showStorageRoom = true;
        /// <summary>
        /// One-shot flag, cleared either by the 480-second announcement or by opening the outer
        /// jail doors first.
        /// </summary>
        private bool _showPrisonRoom = true;
        /// <summary>
        /// Makes sure the gem-retrieved dialogue is queued only once.
        /// </summary>
        private bool _hasGem = false;
        /// <summary>
        /// Looked up in Start; a destroyed or missing hero counts as null under Unity's equality,
        /// which _checkDefeat treats as a loss.
        /// </summary>
        private Captain _hero;
        /// <summary>
        /// Total seconds the player has once the intro ends.
        /// </summary>
        private int _levelTime = 720;
        /// <summary>
        /// Grows by Time.deltaTime only after the intro ends, so the cutscene does not use up level
        /// time.
        /// </summary>
        private float _levelTimePassed = 0;
        private int _remainingTime;

        /// <summary>
        /// Filled in index order by _placePrisoners; _cellDoorsOpened reads indices 0 to 3
        /// directly.
        /// </summary>
        private List<Unit> _prisoners = new List<Unit>();

        /// <summary>
        /// Intro stages in the order they are reached: started, captain arrived, sergeant sent,
        /// then _intro cleared on arrival.
        /// </summary>
        private bool _intro = true;
        private bool _introStarted = false;
        private bool _captainIntroReach = false;
        private bool _seargantOnHisWay = false;

        /// <summary>
        /// Each first-capture flag allows the extra bonus message, and for alchemy the potions,
        /// only on the first capture by the player.
        /// </summary>
        private bool _firstAlchemyCapture = true;
        private bool _firstWeaponryCapture = true;
        private bool _firstArmoryCapture = true;
        private bool _firstStockCapture = true;
        private bool _firstDinningCapture = true;

        /// <summary>
        /// Each _init step finds scene objects by exact name; a missing object throws a
        /// NullReferenceException and the later steps do not run.
        /// </summary>
        public void Start()
        {

            unitTemplates.Add(Resources.Load<GameObject>("Prefabs/Units/Human/Footman"));
            unitTemplates.Add(Resources.Load<GameObject>("Prefabs/Units/Human/Ranger"));

            _initPrisonQuest();
            _initStorageQuest();
            _initSpikeTraps();
            _initRooms();
            _initCaptainJail();
            _initDoorsWithKey();
            _initIntro();

            // _hero is assigned only after the other setup steps; it is first read once the intro
            // is over and the game-state checks begin.
            _hero = GameObject.Find("Captain").GetComponent<Captain>();
        }

        /// <summary>
        /// Truncates the elapsed time. For example, 719.6 seconds passed gives 720 - 719 = 1, and
        /// the result reaches 0 at 720 seconds and goes negative after that.
        /// </summary>
        public int GetRemainingTime()
        {
            return _levelTime - (int) _levelTimePassed;
        }

        public void LateUpdate()
        {
            // Init runs on the first LateUpdate, after this component's Start has run.
            if (!init)
            {
                Init();
                init = true;
            }

            // The barrack is looked up every frame; whenever it is idle it gets a new BuildUnit
            // order, so training never stops, even during the intro.
            Barrack barrack = GameObject.Find("Barrack").GetComponent<Barrack>();
            if (barrack.GetActiveBehavior() == null)
            {
                BuildUnitBehavior b = barrack.GetBehavior(Enums.Behavior.BuildUnit) as BuildUnitBehavior;
                // The integer overload of Random.Range excludes its maximum, so with two templates
                // the index is 0 or 1.
                b.SetUnit(unitTemplates[UnityEngine.Random.Range(0, unitTemplates.Count)]);
                barrack.ActivateBehavior(b);
            }

            if (_intro)
            {
                _introUpdate();
            }
            else
            {
                _levelTimePassed += Time.deltaTime;

                _checkGameState();
                // Both reveals are called every frame past their thresholds, but their flags make
                // each one fire once: storage after 240 s, prison after 480 s.
                if (_levelTimePassed > 480)
                    _showPrison();
                if (_levelTimePassed > 240)
                    _showStorage();
            }
        }

        private void _checkGameState()
        {
            // After the first outcome has fired, the remaining frames do nothing here.
            if (_end)
                return;
            if (_checkDefeat())
            {
                _end = true;
                Command.Instance.Defeat();
            }
            if (_checkVictory())
            {
                _end = true;
                Command.Instance.Victory();
            }
        }

        /// <summary>
        /// Hides the UI, locks the camera onto the intro captain and keeps the sergeant
        /// unselectable until _seargeantArrived.
        /// </summary>
        private void _initIntro()
        {
            UIContainer.Instance.HideAll();
            GameObject.Find("Seargant").GetComponent<Unit>().CanBeSelected = false;

            StartCoroutine(InitIntro());

            Unit captain = GameObject.Find("IntroCaptain").GetComponent<Unit>();
            Command.Instance.CameraControl.Lock();

            Command.Instance.CameraControl.SetFollowingObject(captain.gameObject);
        }

        /// <summary>
        /// Waits about four seconds of frame time, then walks the intro captain to the intro
        /// destination node.
        /// </summary>
        protected IEnumerator InitIntro()
        {
            float time = 0;
            // time grows before the comparison; each loop pass yields one frame.
            while ((time += Time.deltaTime) < 4)
                yield return null;

            GameObject.Find("Seargant").GetComponent<Unit>().CanBeSelected = false;
            Unit captain = GameObject.Find("IntroCaptain").GetComponent<Unit>();
            captain.CanBeSelected = false;
            MoveBehavior behavior = captain.GetBehavior(Enums.Behavior.Move) as MoveBehavior;
            behavior.SetDestinationNode(GameObject.Find("event_intro_destination").GetComponent<Placeable>().Node);

            captain.ActivateBehavior(behavior);

            // Set only after the move has been ordered. Before that the captain has no active
            // behavior, and _introUpdate would read that as having arrived.
            _introStarted = true;
        }

        /// <summary>
        /// Releases the camera and queues the briefing; _introUpdate waits for the message queue to
        /// empty before it sends the sergeant.
        /// </summary>
        private void _captainIntroReached()
        {
            Command.Instance.CameraControl.ResetGameObject();

            MessageContainer.Instance.addMessage(
                SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon"), "Sergeant", "Your orders, sir?", 3);
            MessageContainer.Instance.addMessage(
                SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Captain",
                "We need to retrieve the artefact. I will be leading the attack unit through the secret entrance myself.",
                8);
            MessageContainer.Instance.addMessage(
                SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Captain",
                "Once the relic is secured, we will be regrouping with you at the castle entrance.", 7);
            MessageContainer.Instance.addMessage(
                SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Captain",
                "You, sergeant, must secure the castle entrance and hold it until our arrival, providing us with a way out.",
                8);
            MessageContainer.Instance.addMessage(
                SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Captain",
                "This garrison here will provide you with troops.", 4);
            MessageContainer.Instance.addMessage(
                SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Captain",
                "If you manage to acquire more resources from within the castle, more soldiers will be trained.", 5);
            MessageContainer.Instance.addMessage(
                SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon"), "Sergeant",
                "As you order, M’Lord!", 3);
        }

        /// <summary>
        /// Sends the sergeant to the circle-of-power node with the camera following; the same node
        /// is the gem return point in _checkVictory.
        /// </summary>
        private void _sendSeargeantInCastle()
        {
            Unit unit = GameObject.Find("Seargant").GetComponent<Unit>();
            Command.Instance.CameraControl.SetFollowingObject(unit.gameObject);

            MoveBehavior behavior = unit.GetBehavior(Enums.Behavior.Move) as MoveBehavior;
            behavior.SetDestinationNode(GameObject.Find("event-circle-of-power").GetComponent<Placeable>().Node);
            unit.ActivateBehavior(behavior);
        }

        /// <summary>
        /// Ends the intro. The intro captain is destroyed here, which is safe only because clearing
        /// _intro stops _introUpdate from looking it up again.
        /// </summary>
        private void _seargeantArrived()
        {
            Command.Instance.CameraControl.ResetGameObject();
            Command.Instance.CameraControl.Unlock();
            Destroy(GameObject.Find("IntroCaptain"));
            Unit unit = GameObject.Find("Seargant").GetComponent<Unit>();
            unit.CanBeSelected = true;
            UIContainer.Instance.EnableAll();
            _intro = false;
        }

        /// <summary>
        /// Called each intro frame; the flags make the three stages fire in order, once each.
        /// </summary>
        private void _introUpdate()
        {
            Unit captain = GameObject.Find("IntroCaptain").GetComponent<Unit>();
            // An idle captain counts as arrived only after the coroutine has started the move.
            if (captain.GetActiveBehavior() == null && !_captainIntroReach && _introStarted)
            {
                _captainIntroReach = true;
                _captainIntroReached();
            }
            // The sergeant leaves only when the briefing queue is empty.
            if (_captainIntroReach && !MessageContainer.Instance.hasMessages() && !_seargantOnHisWay)
            {
                _seargantOnHisWay = true;
                _sendSeargeantInCastle();
            }
            if (_seargantOnHisWay)
            {
                Unit seargant = GameObject.Find("Seargant").GetComponent<Unit>();
                if (seargant.GetActiveBehavior() == null)
                {
                    _seargeantArrived();
                }
            }
        }

        /// <summary>
        /// Defeat has three triggers: the active player holds no rooms, time runs out before the
        /// gem is returned, or the hero is gone.
        /// </summary>
        private bool _checkDefeat()
        {
            if (RoomManager.Instance.GetRoomsForPlayer(Command.Instance.ActivePlayer).Count == 0)
            {
                return true;
            }
            if (GetRemainingTime() <= 0 && !_hasReturned)
            {
                return true;
            }
            if (_hero == null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Announces the gem once, latches _hasReturned at the circle, and reports victory only
        /// when the timer runs out after the return.
        /// </summary>
        private bool _checkVictory()
        {
            // HasItem is used as an index lookup, with -1 meaning the item is absent.
            if (_hero.Backpack.HasItem("Gem") > -1 && !_hasGem)
            {
                _hasGem = true;
                MessageContainer.Instance.addMessage(
                    SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Captain",
                    "We have retrieved the Gem of Order. We should rendezvous with our forces at the castle entrance at once!",
                    8);
                MessageContainer.Instance.addMessage(
                    SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Captain",
                    "I shall return the gem to the Circle of Power!", 5);
            }

            // Once latched, leaving the circle or losing the gem does not undo the return.
            if (!_hasReturned)
            {
                Node circleOfPower = GameObject.Find("event-circle-of-power").GetComponent<Placeable>().Node;

                if (circleOfPower == _hero.Node && _hero.Backpack.HasItem("Gem") > -1)
                {
                    MessageContainer.Instance.addMessage(
                        SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon"), "Captain",
                        "The Eye of Order is secured! Now just have to defend this position a little longer!", 8);
                    _hasReturned = true;
                }
            }

            // The position must then be held. For example, a return at 600 s still needs
            // _levelTimePassed to reach 720 before this is true.
            if (GetRemainingTime() <= 0 && _hasReturned)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Starts the active player's peasants on their jobs by exact GameObject name: "Peasant"
        /// chops and "Peasant-Mine" mines.
        /// </summary>
        public void Init()
        {
            foreach (Unit unit in Command.Instance.ActivePlayer.GetUnits())
            {
                if (unit.name == "Peasant")
                {
                    ChopBehavior behavior = unit.GetBehavior(Enums.Behavior.Chop) as ChopBehavior;
                    unit.ActivateBehavior(behavior);
                }
                if (unit.name == "Peasant-Mine")
                {
                    MineBehavior behavior = unit.GetBehavior(Enums.Behavior.Mine) as MineBehavior;
                    // FindObjectOfType returns a single Mine, so every mining peasant is sent to
                    // that same mine.
                    behavior.SetMine(GameObject.FindObjectOfType<Mine>().GetComponent<Mine>());
                    unit.ActivateBehavior(behavior);
                }
            }
        }

        /// <summary>
        /// Hooks capture and loss messages on every room the RoomManager lists.
        /// </summary>
        private void _initRooms()
        {
            foreach (Room room in RoomManager.Instance.GetRooms())
            {
                room.AddRoomCapturedDelegate(_roomCaptured);

                room.AddRoomLostDelegate(_roomLost);
            }
        }

        /// <summary>
        /// Reacts only to captures by the active player; rooms are matched by GameObject name, and
        /// names not listed are ignored.
        /// </summary>
        private void _roomCaptured(Room room, Player player)
        {
            Sprite mr_Sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon");

            if (player == Command.Instance.ActivePlayer)
            {
                Debug.Log("the player?!±");
                switch (room.name)
                {
                    case "AlchemyRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have captured the alchemy wing!", 3);
                        if (_firstAlchemyCapture)
                        {
                            // Potions are created only on the first alchemy capture; recapturing
                            // the room gives only the capture message.
                            room.GetComponent<Alchemy>().CreatePotions();
                            MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We can use the potions to heal our soldiers!", 3);
                            _firstAlchemyCapture = false;
                        }
                        break;
                    case "ArmoryRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have captured the armory!", 3);
                        if (_firstArmoryCapture)
                        {
                            MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "Our defense strenghtens!", 3);
                            _firstArmoryCapture = false;
                        }
                        break;
                    case "WeaponryRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have captured the arsenal!", 3);
                        if (_firstWeaponryCapture)
                        {
                            MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "Our weapons are sharper!", 3);
                            _firstWeaponryCapture = false;
                        }
                        break;
                    case "DinningRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have captured the main hall!", 3);
                        if (_firstDinningCapture)
                        {
                            MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "Our regeneration increases!", 3);
                            _firstDinningCapture = false;
                        }
                        break;
                    case "StockRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have captured the storage room!", 3);
                        if (_firstStockCapture)
                        {
                            MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We will recieve more resources!", 3);
                            _firstStockCapture = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// The per-room message is shown only for the active player, but the low-rooms warning
        /// below is checked on any room loss.
        /// </summary>
        private void _roomLost(Room room, Player player)
        {
            Sprite mr_Sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon");
            if (player == Command.Instance.ActivePlayer)
            {
                switch (room.name)
                {
                    case "AlchemyRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have lost the alchemy wing!", 3);
                        break;
                    case "ArmoryRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have lost the armory!", 3);
                        break;
                    case "WeaponryRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have lost the arsenal!", 3);
                        break;
                    case "DinningRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have lost the main hall!", 3);
                        break;
                    case "StockRoom":
                        MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We have lost the storage room!", 3);
                        break;
                }
            }

            // Leaves out the lost room in case the manager still lists it. For example, if one
            // room remains after that, 1 < 2 and the warning is queued.
            if (RoomManager.Instance.GetRoomsForPlayer(Command.Instance.ActivePlayer).FindAll(r => r != room).Count < 2)
            {
                MessageContainer.Instance.addMessage(mr_Sprite, "Swordsman", "We must defend the castle exit at all costs!",
                                                    5);
            }
        }

        /// <summary>
        /// Registered as a before-interact delegate, so it decides whether the doors may open
        /// before the interaction happens.
        /// </summary>
        private void _initDoorsWithKey()
        {
            GameObject.Find("doors_with_key").GetComponent<Interactive>().AddBeforeInteractDelegate(
                _doorsWithKeyInteracted);
        }

        /// <summary>
        /// A key in the backpack unlocks the doors and is used up; without one the unit speaks with
        /// its own icon and name, and the doors stay locked.
        /// </summary>
        private void _doorsWithKeyInteracted(Interactive interactive, Unit unit)
        {
            Debug.Log("interacted");
            int keyId = unit.Backpack.HasItem("Key");
            if (keyId > -1)
            {
                interactive.GetComponent<Doors>().CanBeOpened = true;
                // Removes the key by the index HasItem returned.
                unit.Backpack.Remove(keyId);
            }
            else
            {
                MessageContainer.Instance.addMessage(
                    unit.Icon.GetComponent<UnityEngine.UI.Image>().sprite, unit.name, "I need a key...", 3);
                interactive.GetComponent<Doors>().CanBeOpened = false;
            }
        }

        /// <summary>
        /// When the third jail doors are opened, the two named peasants are sent to the same armor
        /// rack.
        /// </summary>
        private void _initCaptainJail()
        {
            GameObject.Find("jail_doors_3").GetComponent<Interactive>().AddInteractDelegate(_openCaptainJailDoors);
        }

        private void _openCaptainJailDoors(Interactive interactive, Unit unit)
        {
            _sendPrisonerForArmor(GameObject.Find("jail_2_peasant_1").GetComponent<Peasant>(), "jail_rack_armor_4");
            _sendPrisonerForArmor(GameObject.Find("jail_2_peasant_2").GetComponent<Peasant>(), "jail_rack_armor_4");
        }

        /// <summary>
        /// The lever opens the two hidden doors; capturing or losing TrapRoom turns all spike traps
        /// on or off.
        /// </summary>
        private void _initSpikeTraps()
        {
            GameObject.Find("trap_room_lever").GetComponent<Interactive>().AddInteractDelegate(
                _openHiddenSpikeRoomDoors);
            GameObject.Find("TrapRoom").GetComponent<Room>().AddRoomCapturedDelegate(_trapRoomCaptured);
            GameObject.Find("TrapRoom").GetComponent<Room>().AddRoomLostDelegate(_trapRoomLost);
        }

        private void _openHiddenSpikeRoomDoors(Interactive interactive, Unit unit)
        {
            GameObject.Find("trap_room_door_1").GetComponent<HiddenDoors>().Open();
            GameObject.Find("trap_room_door_2").GetComponent<HiddenDoors>().Open();
        }

        /// <summary>
        /// A capture by the active player turns on every spike trap and reveals the fog one step
        /// around each one; a capture by anyone else posts the "lost" message.
        /// </summary>
        private void _trapRoomCaptured(Room room, Player player)
        {
            if (room.name == "TrapRoom" && player == Command.Instance.ActivePlayer)
            {
                MessageContainer.Instance.addMessage(
                    SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon"), "Swordsman",
                    "We have captured the trap control room! Traps are now activated.", 3);
                SpikeTrap[] traps = GameObject.FindObjectsOfType<SpikeTrap>();
                foreach (SpikeTrap trap in traps)
                {
                    trap.GetComponent<SpikeTrap>().Activate();
                    Command.Instance.FogMap.revealAround(trap.GetComponent<SpikeTrap>().Node, 1);
                }
            }
            else
            {
                MessageContainer.Instance.addMessage(
                    SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon"), "Swordsman",
                    "We have lost the trap control room!", 3);
            }
        }

        /// <summary>
        /// Every spike trap is turned off on any loss of the room, whichever player lost it.
        /// </summary>
        private void _trapRoomLost(Room room, Player player)
        {
            SpikeTrap[] traps = GameObject.FindObjectsOfType<SpikeTrap>();
            foreach (SpikeTrap trap in traps)
            {
                trap.GetComponent<SpikeTrap>().Deactivate();
            }
        }

        private void _initStorageQuest()
        {
            GameObject.Find("storage_room_doors").GetComponent<Interactive>().AddInteractDelegate(_storageDoorsOpened);
        }

        /// <summary>
        /// Opening the storage doors before the 240-second announcement clears the flag, so the
        /// announcement and its marker never come.
        /// </summary>
        private void _storageDoorsOpened(Interactive interactive, Unit unit)
        {
            if (_storageMarker != null)
            {
                _storageMarker.Dismiss();
            }
            _showStorageRoom = false;
        }

        /// <summary>
        /// Shows the storage message and a minimap marker once; the marker is kept so that opening
        /// the doors can dismiss it.
        /// </summary>
        private void _showStorage()
        {
            if (_showStorageRoom)
            {
                MessageContainer.Instance.addMessage(
                    SpriteManager.Instance.GetSprite(Enums.Race.Human, "archer_icon"), "Ranger", "My lord, we have discovered a storage room full of resources!",
                    8);

                _storageMarker =
                    MiniMap.Instance.AddMarker(GameObject.Find("event_storage").GetComponent<Placeable>().Node);
                _showStorageRoom = false;
            }
        }

        private void _initPrisonQuest()
        {
            GameObject.Find("jail_doors_1").GetComponent<Interactive>().AddInteractDelegate(_prisonDoorsOpened);
        }

        /// <summary>
        /// Same pattern as _showStorage, for the prison.
        /// </summary>
        private void _showPrison()
        {
            if (_showPrisonRoom)
            {
                MessageContainer.Instance.addMessage(
                    SpriteManager.Instance.GetSprite(Enums.Race.Human, "archer_icon"), "Ranger",
                    "My lord, there are reports that some of our men are being held captive! We should free them!",
                    8);

                _prisonMarker =
                    MiniMap.Instance.AddMarker(GameObject.Find("event_prison").GetComponent<Placeable>().Node);
                _showPrisonRoom = false;
            }
        }

        /// <summary>
        /// Dismisses any marker, stops a later announcement, spawns four prisoners and only then
        /// hooks the cell doors.
        /// </summary>
        private void _prisonDoorsOpened(Interactive interactive, Unit unit)
        {
            if (_prisonMarker != null)
            {
                _prisonMarker.Dismiss();
            }
            _showPrisonRoom = false;

            GameObject unitPrefab = Resources.Load<GameObject>("Prefabs/Units/Human/Peasant");

            string[] placeables = new string[4]
                {
                    "event_jailed_peasant_1",
                    "event_jailed_peasant_2",
                    "event_jailed_peasant_3",
                    "event_jailed_peasant_4"
                };

            // The prisoners are named prisoner-0 to prisoner-3 by their index in placeables.
            _prisoners = _placePrisoners(placeables, unitPrefab, Command.Instance.ActivePlayer);

            // The cell doors are hooked only after _prisoners is filled, so _cellDoorsOpened can
            // index it.
            GameObject.Find("jail_doors_2").GetComponent<Interactive>().AddInteractDelegate(_cellDoorsOpened);
        }

        private void _cellDoorsOpened(Interactive interactive, Unit unit)
        {
            MessageContainer.Instance.addMessage(
                SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon"), "Swordsman",
                "Move those feet soldiers! Battle awaits!", 3);

            // Prisoners 2 and 3 are both sent to rack 3.
            _sendPrisonerForArmor(_prisoners[0], "jail_rack_armor_1");
            _sendPrisonerForArmor(_prisoners[1], "jail_rack_armor_2");
            _sendPrisonerForArmor(_prisoners[2], "jail_rack_armor_3");
            _sendPrisonerForArmor(_prisoners[3], "jail_rack_armor_3");
        }

        /// <summary>
        /// Walks a peasant to the named rack; on arrival the finish delegate replaces the peasant
        /// with a soldier.
        /// </summary>
        private void _sendPrisonerForArmor(Unit peasant, string rackName)
        {
            Placeable armorRack = GameObject.Find(rackName).GetComponent<Placeable>();
            MoveBehavior behavior = peasant.GetBehavior(Enums.Behavior.Move) as MoveBehavior;
            behavior.SetDestinationNode(armorRack.Node);
            behavior.AddBehaviorFinishDelegate(_replacePrisonerWithSoldier);
            peasant.ActivateBehavior(behavior);
        }

        /// <summary>
        /// Chooses the soldier by prisoner name: prisoner-1 and prisoner-3 become Footmen, and any
        /// other name becomes a Ranger. That includes prisoner-0, prisoner-2 and the two jail_2
        /// peasants.
        /// </summary>
        private void _replacePrisonerWithSoldier(ABehavior behavior)
        {
            MoveBehavior mb = behavior as MoveBehavior;
            MovingObject prisoner = mb.GetMovingObject();
            GameObject soldierPrefab = Resources.Load<GameObject>("Prefabs/Units/Human/Ranger");

            if (prisoner.name == "prisoner-1" || prisoner.name == "prisoner-3")
            {
                soldierPrefab = Resources.Load<GameObject>("Prefabs/Units/Human/Footman");
            }

            // The player is set on the loaded prefab asset itself, before Instantiate is called.
            soldierPrefab.GetComponent<Unit>().SetPlayer(Command.Instance.ActivePlayer);
            // The node is read before the prisoner is erased, so the soldier takes exactly the
            // prisoner's place.
            Node prisonerNode = prisoner.Node;
            Map.Map.Instance.EraseEditorGameObject(prisoner.transform.position);
            Map.Map.Instance.PlaceObject(Instantiate(soldierPrefab), prisonerNode);
        }

        /// <summary>
        /// Spawns one peasant per named placeable, owned by the given player and unselectable so it
        /// cannot be ordered about; list order follows the names array.
        /// </summary>
        private List<Unit> _placePrisoners(string[] names, GameObject unitPrefab, Player player)
        {
            List<Unit> prisoners = new List<Unit>();
            for (int i = 0; i < names.Length; i++)
            {
                Node node = GameObject.Find(names[i]).GetComponent<Placeable>().Node;
                GameObject prisoner = (GameObject)GameObject.Instantiate(unitPrefab);
                prisoner.name = "prisoner-" + i;
                prisoner.GetComponent<Unit>().SetPlayer(player);
                prisoner.GetComponent<Unit>().CheckTime = 2;
                prisoner.GetComponent<Unit>().CanBeSelected = false;
                Map.Map.Instance.PlaceObject(prisoner, node);
                prisoners.Add(prisoner.GetComponent<Unit>());
            }
            return prisoners;
        }
    }
}
