/*
 * Defines the Chaos necromancer as a ranged unit. Its Start loads die, attack and impact sounds
 * after base setup and then attaches a FireRain component to its own game object, so every
 * necromancer carries that spell component.
 */
using Assets.Scripts.Configuration.Units.Chaos;
using Assets.Scripts.Utils;
using Assets.Scripts.Units.Missile;
using System;
using System.Collections.Generic;
using Enums = Assets.Scripts.Enums;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Spells;

namespace Assets.Scripts.Units.Chaos {

    [SpriteConfigType(typeof(NecromancerSprites), Enums.Race.Chaos)]
    public class Necromancer : RangedUnit {

        private Queue<Missile.Missile> missiles;
        private float startRenewTime;

        protected float attackTime = 1;
        private float renewTime = 1.2f;

        public void Start() {
            base.Start();
            DieClip = Resources.Load<AudioClip>("Sound/necromancer/necromancer-die");
            DieClipPitch = 0.8f;
            AttackClip = Resources.Load<AudioClip>("Sound/necromancer/necromancer-attack");
            AttackClipPitch = 1;
            ImpactClip = Resources.Load<AudioClip>("Sound/necromancer/necromancer-impact");
            ImpactClipPitch = 1;
            gameObject.AddComponent<FireRain>();
        }

        /// <summary>
        /// Creates a fresh missile queue before assigning stats: power 2, range 5, 14 to 18 damage,
        /// fireOnIndex 4 and 90 of 90 hit points. Defense is not assigned here, and the icon uses
        /// the Human race's grunt_icon sprite.
        /// </summary>
        protected override void Init() {
            missiles = new Queue<Missile.Missile>();
            Width = 1;
            Height = 1;
            Power = 2;
            DamageMin = 14;
            DamageMax = 18;
            Range = 5;
            fireOnIndex = 4;
            HitPoints = 90;
            MaxHitPoints = 90;
            Icon.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "grunt_icon");
        }
    }
}
