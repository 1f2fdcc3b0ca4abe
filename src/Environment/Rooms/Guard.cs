/*
 * A room with only the base capture behaviour; its Update runs the base logic, then adds the
 * frame's time to a private counter.
 */
using UnityEngine;
using Assets.Scripts.Level;
using Assets.Scripts.Spells.Buffs;
using Assets.Scripts.Supplies;
using Assets.Scripts.Spells.Buffs.Rooms;

namespace Assets.Scripts.Environment.Rooms {
    public class Guard : Room {
        private float _time;

        public Guard() {

        }

        public override void Update() {
            base.Update();
            _time += Time.deltaTime;
        }	
	}
}
