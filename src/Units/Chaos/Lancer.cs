/*
 * Defines the Chaos lancer as a plain Unit rather than a RangedUnit; Start loads its die, attack
 * and impact sounds, all at pitch 1, after base setup.
 */
using Assets.Scripts.AI;
using Assets.Scripts.Configuration.Units.Chaos;
using Assets.Scripts.Utils;
using Enums = Assets.Scripts.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Units.Chaos {

    [SpriteConfigType(typeof(LancerSprites), Enums.Race.Chaos)]
    public class Lancer : Unit {

        public void Start() {
            base.Start();
            DieClip = Resources.Load<AudioClip>("Sound/lancer/lancer-die");
            DieClipPitch = 1;
            AttackClip = Resources.Load<AudioClip>("Sound/lancer/lancer-attack");
            AttackClipPitch = 1;
            ImpactClip = Resources.Load<AudioClip>("Sound/lancer/lancer-impact");
            ImpactClipPitch = 1;
        }

        /// <summary>
        /// Assigns no Range, unlike the two ranged Chaos units; it has defense 3, 8 to 10 damage
        /// and 170 hit points, the most of the three.
        /// </summary>
        protected override void Init() {
            Width = 1;
            Height = 1;
            Power = 2;
            Defense = 3;
            DamageMin = 8;
            DamageMax = 10;
            HitPoints = 170;
            MaxHitPoints = 170;
            Icon.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "grunt_icon");
        }
    }
}
