/*
 * Configures the captain unit. Init sets its size, power, damage range, defense, hit points,
 * backpack flag and icon. Start, after the base Start, marks it as ranked, names it, sets its
 * sight and loads its die, attack and impact clips plus four selection and three command clips
 * from Resources. DefineBehaviors adds cast and pick behaviors to the base set, and AddUIActions
 * adds a sword-throw action and an armor-break action. Update only forwards to the base update.
 */
using Assets.Scripts.Actions.Cast;
using Assets.Scripts.Actions.Unit.Human;
using Assets.Scripts.AI.Behaviors;
using Assets.Scripts.Animations;
using Assets.Scripts.Configuration.Units.Human;
using Assets.Scripts.Utils;
using UnityEngine;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Units.Human
{
    [SpriteConfigType(typeof(CaptainSprites), Enums.Race.Human)]
    public class Captain : Unit
    {
        public void Start()
        {
            base.Start();
            HasRank = true;
            Name = "Captain";
            Sight = 4;
            
            DieClip = Resources.Load<AudioClip>("Sound/captain/captain-die");
            DieClipPitch = 1;
            
            AttackClip = Resources.Load<AudioClip>("Sound/captain/captain-attack");
            AttackClipPitch = 1;
            
            ImpactClip = Resources.Load<AudioClip>("Sound/captain/captain-impact");
            ImpactClipPitch = 1;
            
            // Clips are appended, so each run of Start adds these four again to whatever the list
            // already holds.
            SelectClips.Add(Resources.Load<AudioClip>("Sound/captain/selection-1"));
            SelectClips.Add(Resources.Load<AudioClip>("Sound/captain/selection-2"));
            SelectClips.Add(Resources.Load<AudioClip>("Sound/captain/selection-3"));
            SelectClips.Add(Resources.Load<AudioClip>("Sound/captain/selection-4"));

            CommandClips.Add(Resources.Load<AudioClip>("Sound/captain/command-1"));
            CommandClips.Add(Resources.Load<AudioClip>("Sound/captain/command-2"));
            CommandClips.Add(Resources.Load<AudioClip>("Sound/captain/command-3"));
        }
        
        protected override void DefineBehaviors()
        {
            base.DefineBehaviors();
            AddBehavior(Enums.Behavior.Cast, new CastBehavior(gameObject));
            AddBehavior(Enums.Behavior.Pick, new PickBehavior(gameObject));
        }

        public void Update()
        {
            base.Update();
        }
        
        protected override void AddUIActions()
        {
            base.AddUIActions();
            AddUiAction<ThrowSwordAction>();
            AddUiAction<BreakArmorAction>();
        }

        protected override void Init()
        {
            Width = 1;
            Height = 1;
            Power = 10;
            DamageMin = 14;
            DamageMax = 22;
            Defense = 4;

            // Current and maximum hit points are equal, so the unit starts at full health;
            // HealthBar reads the ratio of the two.
            HitPoints = 380f;
            MaxHitPoints = 380f;
            HasBackpack = true;
            
            Icon.GetComponent<UnityEngine.UI.Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "captain_icon");
        }
    }
}
