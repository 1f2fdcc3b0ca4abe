/*
 * A room that routes its linked ResourceGenerators, those whose Room field equals this
 * GameObject's name, to its owner. SetOwner hands the new owner to every generator so their
 * payouts go to that player. ResetOwner clears them so payouts stop.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Supplies;
using Assets.Scripts.Buildings;

namespace Assets.Scripts.Environment.Rooms {
	public class Storage : Room {

        private float resourcesTime = 0;
        private float resourcesRateTime = 15f;
        private List<ResourceGenerator> _resourceGenerators = new List<ResourceGenerator>();


        public Storage () {

        }

        public void Start() {
            base.Start();
            _initResourceGenerators();
        }

        private void _initResourceGenerators() {
            var generators = FindObjectsOfType<ResourceGenerator>();
            foreach (var generator in generators) {
                if (generator.GetComponent<ResourceGenerator>().Room == this.gameObject.name) {
                    _resourceGenerators.Add(generator.GetComponent<ResourceGenerator>());
                }
            }
        }

        private void _setResourceGeneratorPlayer(Player player) {
            foreach (ResourceGenerator generator in _resourceGenerators) {
                // Null means the room is unowned, so each generator drops its player and discards
                // its payouts.
                if (player != null) {
                    generator.SetPlayer(player);
                } else {
                    generator.ResetPlayer();
                }
            }
        }

        public override void ResetOwner() {
            base.ResetOwner();
            _setResourceGeneratorPlayer(null);
        }

        public override void SetOwner(Player player) {
            // Generators receive the player only after base.SetOwner has set the owner and raised
            // RoomCaptured.
            base.SetOwner(player);
            _setResourceGeneratorPlayer(player);
        }
	}
}
