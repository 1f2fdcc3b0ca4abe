/*
 * A flag-pole marker drawn over a room while it is being taken. It shows only when a player other
 * than the owner is capturing, and the banner slides along the pole with capture progress. Room
 * creates it, adds the SpriteRenderer it reads and calls SetRoom. SetRoom must run before the
 * first Update, because _updateProgress reads _room every frame.
 */
using UnityEngine;

namespace Assets.Scripts.Environment {
	public class RoomProgress : MonoBehaviour {
        private SpriteRenderer _sr;
        private Room _room;
        private GameObject _flagBanner;
        private SpriteRenderer _fbsr;
        private Sprite[] _flagBannerSprites;

        
        public void Start () {
            _sr = GetComponent<SpriteRenderer>();
            _sr.sprite = Resources.Load<Sprite>("Sprites/tilesets/dungeon/flag_pole");
            // An alpha of 125 out of 255 draws the pole about half transparent.
            _sr.color = new Color32(255,255,255,125);
            _flagBannerSprites = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/flag_banners");
            _sr.sortingLayerName = "Unit";
            _initFlagBanner();
        }

        private void _initFlagBanner() {
            _flagBanner = new GameObject();
            _flagBanner.transform.SetParent(transform, false);
            _fbsr = _flagBanner.AddComponent<SpriteRenderer>();
            // Sprite 0 is only the initial image; _setBannerSprite switches between 1 and 2 once
            // the marker is shown.
            _fbsr.sprite = _flagBannerSprites[0];
            _fbsr.sortingLayerName = "Unit";
            _fbsr.sortingOrder = 100;
        }

        public void SetRoom(Room room) {
            _room = room;
            transform.SetParent(_room.transform, false);
            transform.localPosition = new Vector3(0f,0f,0f);
        }

        public void Update() {
            _updateProgress();
        }

        private void _updateProgress() {
            
            if(_room.GetCapturingPlayer() == null || _room.GetCapturingPlayer() == _room.GetOwner()){
                _sr.enabled = false;
                _fbsr.enabled = false;
                return;
            }
            _sr.enabled = true;
            _fbsr.enabled = true;

            _setBannerSprite(_room.GetCapturingPlayer(), _room.GetOwner());
            
            // An unowned room shows the capturer's progress rising; an owned room shows the
            // owner's progress as it drains. Progress 0-100 maps to a local height of -0.5 to 0.5,
            // so 50 sits at the centre of the pole.
            if (_room.GetOwner() == null && _room.GetCapturingPlayer() != null){
                float captureProgress = _room.GetCaptureProgress(_room.GetCapturingPlayer());
                _flagBanner.transform.localPosition = new Vector3(0f, captureProgress / 100f - 0.5f, 0f);
            } 
            if(_room.GetOwner() != null && _room.GetOwner() != _room.GetCapturingPlayer()){
                float captureProgress = _room.GetCaptureProgress(_room.GetOwner());
                _flagBanner.transform.localPosition = new Vector3(0f, captureProgress / 100f - 0.5f, 0f);
            }
        }

        private void _setBannerSprite(Player capturingPlayer, Player owner) {
            // Banner sprite 1 marks the active player's side and sprite 2 any other side. An owned
            // room takes the owner's side, an unowned one the capturer's.
            if (owner != null) {
                if (owner == Command.Instance.ActivePlayer) {
                    _fbsr.sprite = _flagBannerSprites[1];
                } else {
                    _fbsr.sprite = _flagBannerSprites[2];
                }
            } else if (capturingPlayer == Command.Instance.ActivePlayer) {
                _fbsr.sprite = _flagBannerSprites[1];
            } else {
                 _fbsr.sprite = _flagBannerSprites[2];
            }
        }
	}
}
