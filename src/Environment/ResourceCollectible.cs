/*
 * A map pickup that, every half second until taken, checks whether any unit of the active player
 * stands on or next to it, and if so pays ResourceAmount of its type to that player. Collection
 * plays a sound, shows floating text, clears the occupying node, strips the collider and sprite,
 * and refreshes the A* graph over the freed area. Setting collected then stops all further checks,
 * while the GameObject and its AudioSource stay so the sound can finish.
 */
using UnityEngine;
using System;
using Assets.Scripts.Supplies;
using System.Collections.Generic;

using Assets.Scripts.UI;

namespace Assets.Scripts.Environment {
    public class ResourceCollectible : MonoBehaviour {
       
        public EResourceType ResourceType = EResourceType.GOLD;
        public Color color;
        public bool collected = false;


       
        private AudioSource _audioSource;

        private float _currentTime = 0;
        private float _resourceTime;
        public int ResourceAmount;
        private float _checkTime = 0;

        /// <summary>
        /// Full 3D sound (spatialBlend 1) fading linearly to silence at 18 units, with Doppler off.
        /// Gold gets the gold clip and yellow popup text; every other type gets the wood clip and
        /// green.
        /// </summary>
        public void Start () {
            _audioSource = gameObject.AddComponent<AudioSource>();
            _audioSource.spatialBlend = 1;
            _audioSource.spread = 180f;
            _audioSource.maxDistance = 18f;
            _audioSource.rolloffMode = AudioRolloffMode.Linear;
            _audioSource.dopplerLevel = 0;
            
            if (ResourceType == EResourceType.GOLD) {
                _audioSource.clip = Resources.Load<AudioClip>("Sound/environment/gold_collect");
                color = Color.yellow;
            } else {
                _audioSource.clip = Resources.Load<AudioClip>("Sound/environment/wood_collect");
                color = Color.green;
            }
        }

        public void Update () {
            if (collected == false) {
                _checkTime += Time.deltaTime;
                // A check runs only once more than 0.5 s has built up, so the unit query happens
                // about twice a second rather than every frame.
                if (GetComponent<BoxCollider2D>() != null && _checkTime > 0.5f) {
                    _checkTime = 0;
                    _checkUnitAround();
                } 
            }
        }

        public void _checkUnitAround() {
            // The collider is widened to 2x2 only for this query so units on neighbouring tiles
            // count, then set back to 1x1.
            GetComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
            List<Selectable> entitiesCollidedWith = Command.Instance.ActivePlayer.GetUnitsInBounds(GetComponent<BoxCollider2D>().bounds);
            GetComponent<BoxCollider2D>().size = new Vector2(1f, 1f);
            if (entitiesCollidedWith.Count > 0) {
                this._addResource();
            }
        }
        private void _addResource() {

            _audioSource.Play();
            if (Command.Instance.ActivePlayer != null) {
                TextPopupManager.CreateTextPopup(gameObject, string.Format("+{0} {1}", ResourceAmount, ResourceType.ToString()), color);
                Command.Instance.ActivePlayer.RpManager.AddResource(ResourceType, ResourceAmount);
            }

            this.GetComponent<Placeable>().Node.GameEntity = null;

            Pathfinding.GraphUpdateObject guo;
            // The bounds are read before the collider is destroyed, because after DestroyImmediate
            // there is no collider left to read them from.
            guo = new Pathfinding.GraphUpdateObject(GetComponent<BoxCollider2D>().bounds);
            DestroyImmediate(transform.GetComponent<BoxCollider2D>());
            DestroyImmediate(transform.GetComponent<SpriteRenderer>());
            AstarPath.active.UpdateGraphs(guo);
            collected = true;
        }
	}
}
