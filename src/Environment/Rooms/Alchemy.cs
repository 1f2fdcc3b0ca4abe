/*
 * A room linked to the PotionGenerators whose Room field equals its GameObject name. It listens
 * for their potion-used event and, while owned, buffs the owner's units standing inside it: Rage
 * potions add a RageBuff and Healing potions a HealBuff. CreatePotions asks every linked generator
 * to make a potion.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.Scripts.Spells.Buffs;
using Assets.Scripts.Units;

namespace Assets.Scripts.Environment.Rooms {
    public class Alchemy : Room  {

        private float _time;

        private List<PotionGenerator> _potionGenerators = new List<PotionGenerator>();

        public Alchemy() {
            
        }

        public void Start() {
            // Room.Start is not virtual, so this call is what runs the shared room setup before
            // the generators are linked.
            base.Start();
            _initPotionGenerators();
        }

        private void _initPotionGenerators() {
            var generators = FindObjectsOfType<PotionGenerator>();
            foreach (var generator in generators) {
                // Matching is by exact name, so renaming the room's GameObject unlinks its
                // generators.
                if (generator.GetComponent<PotionGenerator>().Room == this.gameObject.name) {
                    _potionGenerators.Add(generator.GetComponent<PotionGenerator>());
                    generator.GetComponent<PotionGenerator>().AddPotionUsedDelegate(new PotionGenerator.PotionUsed(_potionUsed));
                }
            }
        }

        public void CreatePotions() {
            foreach (PotionGenerator generator in _potionGenerators) {
                generator.CreatePotion();
            }
        }

        /// <summary>
        /// Buffs go to units of _owner that are inside the room; with no owner (the room is lost)
        /// the potion does nothing.
        /// </summary>
        private void _potionUsed(PotionType potionType) {
            if (_owner == null) {
                return;
            }
            switch (potionType) {
                case PotionType.Rage:
                    // Only units inside the room's box at the moment of use are affected; units
                    // that enter later get nothing.
                    List<Selectable> unitsInRage = _owner.GetUnitsInBounds(GetComponent<BoxCollider2D>().bounds);
                    foreach (Selectable unit in unitsInRage) {
                        // Each unit gets its own buff on a new GameObject, initialised with that
                        // unit before being attached.
                        GameObject rageBuffObject = new GameObject();
                        RageBuff rageBuff = rageBuffObject.AddComponent<RageBuff>();
                        rageBuff.Init(unit.gameObject);
                        unit.AddBuff(rageBuff);
                    }
                    break;
                case PotionType.Healing:
                    Debug.Log(_owner);
                    List<Selectable> unitsInHeal = _owner.GetUnitsInBounds(GetComponent<BoxCollider2D>().bounds);
                    foreach (Selectable unit in unitsInHeal) {
                        GameObject healBuffObject = new GameObject();
                        HealBuff healBuff = healBuffObject.AddComponent<HealBuff>();
                        healBuff.Init(unit.gameObject);
                        unit.AddBuff(healBuff);
                    }
                    break;
            }
        }
    }
}
