/*
 * Sets up the ballista as a ranged unit. Init gives it its size, range, damage, attack time and
 * icon and creates its animation player, and AddUIActions adds a catapult action to the inherited
 * ones. Update runs the base update, then destroys the active missile object once its Missile
 * component reports that it has stopped moving.
 */
using System;
using Assets.Scripts.Actions.Unit.Human;
using Assets.Scripts.Animations;
using Assets.Scripts.Supplies;
using Assets.Scripts.Units.Missile;
using Assets.Scripts.Utils;
using UnityEngine;
using Enums = Assets.Scripts.Enums;

namespace Assets.Scripts.Units.Human
{
    public class Ballista : RangedUnit
    {
        protected override void Init()
        {
            Width = 1;
            Height = 1;
            Power = 3;
            Range = 12;
            DamageMin = 32;
            DamageMax = 56;
            AttackTime = 4;
            // No clip plays the Ballista's attack, so its bolt leaves as the attack starts.
            fireOnIndex = 0;
            Icon.GetComponent<UnityEngine.UI.Image>().sprite = SpriteManager.Instance.GetSprite(Enums.Race.Human, "ballista_icon");

            AnimPlayer = new AnimationPlayer(gameObject);
        }

        protected override void AddUIActions()
        {
            base.AddUIActions();
            AddUiAction<CatapultAction>();
        }

        protected void Update()
        {
            base.Update();

            // The missile object must carry a Missile component. After Destroy, Unity's overloaded
            // null check treats the reference as null, so the object is destroyed only once.
            if (_activeMissile != null && (!_activeMissile.GetComponent<Missile.Missile>().Moving))
            {
                Destroy(_activeMissile);
            }
        }

    }
}
