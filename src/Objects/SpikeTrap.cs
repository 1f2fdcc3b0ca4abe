/*
 * Damages units that step onto the trap's node while the trap is armed. Each Update looks at the
 * node's GameEntity. A Unit not named spike_trap triggers ActivateTrap, which acts only while
 * Activated is true: it plays the sound, starts the spike clip and deals random damage. The
 * _activated latch then holds until the node is empty, so a unit standing still is hurt only once.
 * The sound relies on an AudioSource already on the object, because none is added here.
 */
using System;
using Assets.Scripts.Animations;
using Assets.Scripts.Map;
using Assets.Scripts.Units;
using Pathfinding;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class SpikeTrap : Decoration
    {
        public int DamageMin;
        public int DamageMax;
        /// <summary>
        /// _activated is the latch for each visit; Activated is the public arming switch that
        /// Activate and Deactivate flip.
        /// </summary>
        private bool _activated;
        public bool Activated;


        public void Awake()
        {
            base.Awake();
            GetComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sound/environment/spike_trap");
            Init();
            _activated = false;
        }

        public void Init()
        {
            var frames = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/trap_spike");
            var animation = new Clip("spikeActivate");
            animation.CreateFrame(frames[0], 0.06f);
            animation.CreateFrame(frames[1], 0.06f);
            animation.CreateFrame(frames[2], 0.5f);
            animation.CreateFrame(frames[3], 0.1f);
            animation.CreateFrame(frames[4], 0.1f);
            animation.CreateFrame(frames[5], 0.1f);
            animation.CreateFrame(frames[6], 0.1f);
            animation.CreateFrame(frames[7], 0.1f);
            AnimPlayer.AddClip(animation);
        }

        public void Update()
        {
            
            if (Node.GameEntity != null && Node.GameEntity.name != "spike_trap")
            {
                if (Node.GameEntity.GetComponent<Unit>() != null && !_activated)
                {
                    ActivateTrap(Node.GameEntity);
                }
            }
            else
            {
                _activated = false;
            }

            AnimPlayer.Play(false);
        }

        private void ActivateTrap(GameObject target)
        {
            // While the trap is disarmed the latch is not set, so arming it with a unit already on
            // the node hurts that unit on the next Update.
            if (Activated)
            {
            _activated = true;
            GetComponent<AudioSource>().Play();
            AnimPlayer.SetActiveClip("spikeActivate");
            target.GetComponent<Unit>().ChangeHp(-GetDamage());
            }
        }

        private int GetDamage()
        {
            // The integer Random.Range excludes the maximum: DamageMin 2 and DamageMax 5 give 2, 3
            // or 4.
            return UnityEngine.Random.Range(DamageMin, DamageMax);
        }

        public void Activate()
        {
            Activated = true;
        }

        public void Deactivate()
        {
            Activated = false;
        }
    }
}
