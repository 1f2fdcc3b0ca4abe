/*
 * A timed resource source that pays a fixed amount to whatever Player was last handed to it
 * through SetPlayer, with a sound and floating text. The interval and the amount are drawn once in
 * Start and reused for every payout. Without a player the timer still runs, and its payouts are
 * dropped.
 */
using UnityEngine;
using System;

using Assets.Scripts.Supplies;

using Assets.Scripts.UI;

namespace Assets.Scripts.Environment {
	public class ResourceGenerator : MonoBehaviour {
        public EResourceType ResourceType = EResourceType.GOLD;

        public int ResourceOutputTimeMin;
        public int ResourceOutputTimeMax;
        public int ResourceOutputMin;
        public int ResourceOutputMax;
        public string Room;
        public Color color;
		
		private AudioSource _audioSource;

        private float _currentTime = 0;
        private float _resourceTime;
        private int _resourceAmount;
        private Player _player;

		public void Start () {
			_audioSource = gameObject.AddComponent<AudioSource>();
			_audioSource.spatialBlend = 1;
			_audioSource.spread = 180f;
			_audioSource.maxDistance = 18f;
			_audioSource.rolloffMode = AudioRolloffMode.Linear;
			_audioSource.dopplerLevel = 0;

            // A zero in the Inspector counts as unset, so each zero field falls back to a default:
            // 10-20 for the interval and 5-10 for the amount.
            if (ResourceOutputTimeMin == 0) {
                ResourceOutputTimeMin = 10;
            }

            if (ResourceOutputTimeMax == 0) {
                ResourceOutputTimeMax = 20;
            }

            if (ResourceOutputMin == 0) {
                ResourceOutputMin = 5;
            }

            if (ResourceOutputMax == 0) {
                ResourceOutputMax = 10;
            }

            // The int overload of Random.Range excludes its maximum, so with the defaults the
            // interval is 10 to 19 and the amount 5 to 9. A max equal to the min yields the min.
            _resourceTime = UnityEngine.Random.Range(ResourceOutputTimeMin, ResourceOutputTimeMax);
            _resourceAmount = UnityEngine.Random.Range(ResourceOutputMin,ResourceOutputMax);

            if (ResourceType == EResourceType.GOLD) {
				_audioSource.clip = Resources.Load<AudioClip>("Sound/environment/gold_collect");
                color = Color.yellow;
            } else {
				_audioSource.clip = Resources.Load<AudioClip>("Sound/environment/wood_collect");
                color = Color.green;
            }
        }

		public void Update () {
			_currentTime += Time.deltaTime;
            // Any time left over past the interval is discarded when the timer resets.
            if (_resourceTime < _currentTime) {
                _currentTime = 0;
                _addResource();
            }
		}

        public void SetPlayer(Player player) {
            _player = player;
        }

        public void ResetPlayer() {
            _player = null;
        }

        private void _addResource(){
            if (_player != null) {
                TextPopupManager.CreateTextPopup(gameObject, string.Format("+{0} {1}", _resourceAmount, ResourceType.ToString()), color);
                _player.RpManager.AddResource(ResourceType, _resourceAmount);
                _audioSource.Play();
            }
        }
	}
}
