/*
 * Defines the Chaos hunter as a ranged unit. After base setup, Start loads its die, attack and
 * impact sounds from Resources with their own pitches, and Init assigns its stats.
 */
using Assets.Scripts.Configuration.Units.Chaos;
using Assets.Scripts.Utils;
using Enums = Assets.Scripts.Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Units.Chaos {

    [SpriteConfigType(typeof(HunterSprites), Enums.Race.Chaos)]
    public class Hunter : RangedUnit {

        public void Start() {
            base.Start();
            DieClip = Resources.Load<AudioClip>("Sound/hunter/hunter-die");
            DieClipPitch = 0.9f;
            AttackClip = Resources.Load<AudioClip>("Sound/hunter/hunter-attack");
            AttackClipPitch = 1;
            ImpactClip = Resources.Load<AudioClip>("Sound/hunter/hunter-impact");
            ImpactClipPitch = 1.1f;
        }

        /// <summary>
        /// A 1 by 1 unit with power 2, range 4, defense 2, 10 to 14 damage and 110 of 110 hit
        /// points; fireOnIndex is 2, and the icon uses the Human race's grunt_icon sprite.
        /// </summary>
        protected override void Init() {
            Width = 1;
            Height = 1;
            Power = 2;
            Range = 4;
            Defense = 2;
            DamageMin = 10;
            DamageMax = 14;
            HitPoints = 110;
            MaxHitPoints = 110;
            fireOnIndex = 2;
            Icon.GetComponent<Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "grunt_icon");
        }
    }

}
