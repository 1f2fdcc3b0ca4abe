/*
 * Configures the ranger as a piercing ranged unit. Init sets its size, damage, defense, range,
 * sight, maximum hit points, building time, gold and wood amounts and icon, and releases its shot
 * on attack frame 4. Start, after the base Start, names it, recomputes InverseMoveTime from
 * MoveTime and loads its own die, attack and impact clips. Its selection and command clips come
 * from the footman's sound folder.
 */
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Animations;
using Assets.Scripts.Configuration.Units.Human;
using Assets.Scripts.Utils;
using UnityEngine;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Units.Human
{
    [SpriteConfigType(typeof(RangerSprites), Enums.Race.Human)]
    public class Ranger : RangedUnit
    {
        public void Start()
        {
            base.Start();
            Name = "Ranger";
            // MoveTime is not set in this class, so the reciprocal follows whatever value the base
            // classes leave.
            InverseMoveTime = 1f / MoveTime;

            DieClip = Resources.Load<AudioClip>("Sound/ranger/ranger-die");
            DieClipPitch = 1;

            AttackClip = Resources.Load<AudioClip>("Sound/ranger/ranger-attack");
            AttackClipPitch = 1f;
            
            ImpactClip = Resources.Load<AudioClip>("Sound/ranger/ranger-impact");
            // A pitch of 1.1 plays the impact sound slightly higher and faster than recorded.
            ImpactClipPitch = 1.1f;
            

            SelectClips.Add(Resources.Load<AudioClip>("Sound/footman/selection-1"));
            SelectClips.Add(Resources.Load<AudioClip>("Sound/footman/selection-2"));

            CommandClips.Add(Resources.Load<AudioClip>("Sound/footman/command-1"));
            CommandClips.Add(Resources.Load<AudioClip>("Sound/footman/command-2"));
            CommandClips.Add(Resources.Load<AudioClip>("Sound/footman/command-3"));
        }

        protected override void Init()
        {
            AttackType = Enums.AttackType.Piercing;
            Width = 1;
            Height = 1;
            Power = 1;
            DamageMin = 7;
            DamageMax = 11;
            Defense = 2;
            Range = 5;

            // The shot is released when the attack animation reaches frame 4, not as the attack
            // starts as with the ballista's 0.
            fireOnIndex = 4;
            Sight = 7;
            MaxHitPoints = 110;
            BuildingTime = 40;
            Gold = 250;
            Wood = 100;

            Icon.GetComponent<UnityEngine.UI.Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "archer_icon");
        }
    }
}
