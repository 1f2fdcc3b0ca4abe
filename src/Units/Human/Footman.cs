/*
 * Configures the swordsman unit. Init sets its size, combat values, maximum hit points, building
 * time, gold and wood amounts and icon. Start, after the base Start, sets its name and loads its
 * die, attack and impact clips plus two selection and three command clips from Resources.
 */
using Assets.Scripts.Actions.Unit.Human;
using Assets.Scripts.Animations;
using Assets.Scripts.Configuration.Units.Human;
using Assets.Scripts.Utils;
using Assets.Scripts.Supplies;
using Assets.Scripts.Tiles;
using UnityEngine;
using UnityEngine.Events;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Units.Human
{
    [SpriteConfigType(typeof(FootmanSprites), Enums.Race.Human)]
    public class Footman : Unit
    {
        public void Start()
        {
            base.Start();
            Name = "Swordsman";
            DieClip = Resources.Load<AudioClip>("Sound/footman/footman-die");
            DieClipPitch = 1;
            
            AttackClip = Resources.Load<AudioClip>("Sound/footman/footman-attack");
            AttackClipPitch = 1;
            
            ImpactClip = Resources.Load<AudioClip>("Sound/footman/footman-impact");
            ImpactClipPitch = 1;
            
            // Clips are appended to the lists, so their order decides the index each clip has.
            SelectClips.Add(Resources.Load<AudioClip>("Sound/footman/selection-1"));
            SelectClips.Add(Resources.Load<AudioClip>("Sound/footman/selection-2"));

            CommandClips.Add(Resources.Load<AudioClip>("Sound/footman/command-1"));
            CommandClips.Add(Resources.Load<AudioClip>("Sound/footman/command-2"));
            CommandClips.Add(Resources.Load<AudioClip>("Sound/footman/command-3"));
        }
        
        
        protected override void Init()
        {
            Width = 1;
            Height = 1;
            Power = 2;
            Defense = 3;
            DamageMin = 8;
            DamageMax = 10;
            // Only the maximum is set here; HitPoints is left as this class inherits it.
            MaxHitPoints = 210;
            BuildingTime = 30;
            Gold = 300;
            Wood = 50;
            Icon.GetComponent<UnityEngine.UI.Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "footman_icon");
        }
    }
}
