/*
 * A capturable area that counts each player's units inside its BoxCollider2D every frame. When
 * exactly one player has units there and that player is not the owner, capture progress moves
 * toward them. Progress runs 0-100 per player and is drained from rivals before the capturer
 * gains. Reaching 0 removes the owner through ResetOwner; reaching 100 makes the capturer owner
 * through SetOwner, which notifies listeners, subscribes to the owner's unit events and drives
 * banners and sound. Subclasses hook in by overriding these methods.
 */
using UnityEngine;
using System.Collections.Generic;


using Assets.Scripts.Units;
using Assets.Scripts.Objects;

namespace Assets.Scripts.Environment {
	public class Room : MonoBehaviour {
		
        public delegate void RoomLostDelegate(Room room, Player player);
        public delegate void RoomCapturedDelegate(Room room, Player player);

		public Player _owner;

        /// <summary>
        /// The one player whose units alone occupy the room this frame, or null when the room is
        /// empty or contested.
        /// </summary>
        protected Player _capturingPlayer;
        /// <summary>
        /// Points added or removed per capture tick; with ticks just over 0.2 s apart this comes to
        /// about 10 points a second.
        /// </summary>
        protected float _captureRate = 2f;
        protected float _captureRateTime = 0;

        protected Command _command;

        protected List<Banner> _banners = new List<Banner>();
        protected List<Player> _players = new List<Player>();

        /// <summary>
        /// Keyed by the players present in Start; looking up any other player throws
        /// KeyNotFoundException.
        /// </summary>
        protected Dictionary<Player, float> _captureProgress = new Dictionary<Player, float>();
        protected Dictionary<Player, int> _unitsInRoom = new Dictionary<Player, int>();

        protected AudioSource _audioSource;
        protected RoomProgress _roomProgress;

        protected RoomLostDelegate RoomLostDelegateDelegates = null;
        protected RoomCapturedDelegate RoomCapturedDelegateDelegates = null;

		public void Awake () {
            RoomManager.Instance.AddRoom(this);
            _audioSource = gameObject.AddComponent<AudioSource>();
            _audioSource.spatialBlend = 1;
            _audioSource.spread = 180f;
            // This later assignment leaves spatialBlend at 0, so capture sounds play as 2D audio
            // regardless of distance.
            _audioSource.spatialBlend = 0;
            _audioSource.dopplerLevel = 0;
            _audioSource.volume = 0.4f;
        }

        public void Start() {
            _command = Command.Instance;
            _players = _command.Players;
            _initCaptureProgress();
            _initRoomProgress();
            _initBanners();
            // A preassigned owner skips SetOwner, so no capture sound plays.
            if (_owner != null) {
                // Full progress keeps the preassigned owner in place until a rival drains it to
                // zero.
                _captureProgress[_owner] = 100;
                RoomCaptured();
                _setBannerStatus(_owner == _command.ActivePlayer ? State.Friendly : State.Enemy);
            }
        }

        private void _initBanners () {
            var allBanners = FindObjectsOfType<Banner>();
            foreach (var banner in allBanners) {
                if (banner.GetComponent<Banner>().Room == this.gameObject.name) {
                    _banners.Add(banner.GetComponent<Banner>());
                }
            }
        }

        private void _setBannerStatus(State bannerState) {
            foreach (Banner banner in _banners) {
                banner.SetState(bannerState);
            }
        }

        public float GetCaptureProgress(Player player) {
            return _captureProgress[player];
        }

        public Player GetCapturingPlayer() {
            return _capturingPlayer;
        }

        protected void _initRoomProgress() {
            _roomProgress = new GameObject().AddComponent<RoomProgress>();
            _roomProgress.gameObject.AddComponent<SpriteRenderer>();
            _roomProgress.SetRoom(this);
        }

        protected void _initUnitsInRoom() {
            foreach(Player player in _players){
                _unitsInRoom.Add(player,0);
            }
        }

        protected void _initCaptureProgress(){
            foreach(Player player in _players){
                _captureProgress.Add(player,0f);
            }
        }

		public virtual void Update () {
            _updateUnitsInRoom();
            _updateCapturingPlayer();

            // An owner standing alone in its room neither gains nor loses progress, and no one's
            // progress changes while the room is empty or contested.
            if (_capturingPlayer != _owner && _capturingPlayer != null) {
                _progressCapture(_capturingPlayer);
            }
		}

        public virtual void ResetOwner() {
            // RoomLost runs before _owner is cleared because it needs the old owner to unsubscribe
            // and to pass to listeners.
            _setBannerStatus(State.Neutral);
            RoomLost();
            _owner = null;
        }

        public virtual void SetOwner(Player player) {
            _owner = player;

			if(_owner != Command.Instance.ActivePlayer)
			{
				_audioSource.clip = Resources.Load<AudioClip>("Sound/Environment/room-enemy-capture");
				_audioSource.Play();
				_setBannerStatus(State.Enemy);
			}
			else
			{
				_audioSource.clip = Resources.Load<AudioClip>("Sound/Environment/room-ally-capture");
				_audioSource.Play();
				_setBannerStatus(State.Friendly);
			}

            RoomCaptured();
        }

        public virtual void RoomLost() {
            if (_owner != null) {
                // A fresh delegate over the same target and method compares equal, so this removes
                // the handler added in RoomCaptured.
                _owner.RemoveUnitAddedDelegate(new Player.UnitAdded(PlayerUnitAdded));
                _owner.RemoveUnitRemovedDelegate(new Player.UnitRemoved(PlayerUnitRemoved));
            }

            if (RoomLostDelegateDelegates != null) {
                RoomLostDelegateDelegates(this, this._owner);
            }
        }

        public virtual void RoomCaptured() {
            // Requires _owner to be set; Start and SetOwner both set it before calling.
            _owner.AddUnitAddedDelegate(new Player.UnitAdded(PlayerUnitAdded));
            _owner.AddUnitRemovedDelegate(new Player.UnitRemoved(PlayerUnitRemoved));

            if (RoomCapturedDelegateDelegates != null) {
                RoomCapturedDelegateDelegates(this, this._owner);
            }
        }
        
        public virtual void PlayerUnitAdded(Unit unit) {

        }

        public virtual void PlayerUnitRemoved(Unit unit) {

        }

        public void AddRoomLostDelegate(RoomLostDelegate subscriber) {
            RoomLostDelegateDelegates += subscriber;
        }

        public void RemoveRoomLostDelegate(RoomLostDelegate subscriber) {
            RoomLostDelegateDelegates -= subscriber;
        }

        public void AddRoomCapturedDelegate(RoomCapturedDelegate subscriber) {
            RoomCapturedDelegateDelegates += subscriber;
        }

        public void RemoveRoomCapturedDelegate(RoomCapturedDelegate subscriber) {
            RoomCapturedDelegateDelegates -= subscriber;
        }

        public Player GetOwner() {
            return _owner;
        }

        public void _progressCapture(Player capturingPlayer) {
            if (capturingPlayer == null) {
                return;
            }
            _captureRateTime += Time.deltaTime;
            if (_captureRateTime > 0.2f) {
                _captureRateTime = 0;
                // At most one rival is drained per tick, then the method returns, so the capturer
                // gains nothing while any other player still has progress. As a result, the old
                // owner has already gone through ResetOwner before SetOwner runs.
                foreach (Player player in _players) {
                    if (player != capturingPlayer && _captureProgress[player] > 0f) {
                        _captureProgress[player] -= _captureRate;
                        _captureProgress[player] = Mathf.Clamp(_captureProgress[player], 0, 100);

                        if (player == _owner && _captureProgress[player] == 0) {
                            ResetOwner();
                        }

                        return;
                    }
                }
                // Steps of 2 from 0 land exactly on 100, and the clamp ensures it, so the equality
                // test holds. Example: from zero with no rival progress, a room is taken after 50
                // ticks, about 10 s. A room held at 100 needs 50 draining ticks and then 50
                // gaining ticks, about 20 s.
                if (_captureProgress[capturingPlayer] < 100f) {
                    _captureProgress[capturingPlayer] += _captureRate;
                    _captureProgress[capturingPlayer] = Mathf.Clamp(_captureProgress[capturingPlayer], 0, 100);

                    if (_captureProgress[capturingPlayer] == 100) {
                        SetOwner(capturingPlayer);
                    } 
                }
            }
        }

        protected void _updateUnitsInRoom() {
            foreach(Player player in _players){
                // Assigning through the indexer adds a missing key, so _unitsInRoom fills itself
                // on the first frame.
                _unitsInRoom[player] = player.GetUnitsInBounds(GetComponent<BoxCollider2D>().bounds).Count;
            }
        }

        protected Player _updateCapturingPlayer() {
            _capturingPlayer = null;
            // The first player seen with units is kept; a second one clears the result and stops
            // the loop, so two or more players present yields null.
            foreach (KeyValuePair<Player, int> entry in _unitsInRoom) {
                if (entry.Value > 0 && _capturingPlayer == null) {
                    _capturingPlayer = entry.Key;
                } else if(_capturingPlayer != null && entry.Value > 0) {
                    _capturingPlayer = null;
                    break;
                }
            }
            return _capturingPlayer;
        }
	}
}
