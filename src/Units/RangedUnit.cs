/*
 * Attack logic for units that shoot a missile instead of striking directly. Attack faces the
 * target, starts the attack clip, and starts PerformAttack, which holds the Attack state for
 * AttackTime. Update launches one missile when the clip reaches frame fireOnIndex. Fire spawns
 * MissilePrefab in front of the unit and hands it to Missile.FireOn, which applies the damage on
 * arrival.
 */
using Assets.Scripts.Map;
using System;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Units
{
    public abstract class RangedUnit : Unit
    { 
        public GameObject MissilePrefab;

        protected GameObject _activeMissile;
        protected bool fired = false;
        protected Vector3 _missilePosition;
        protected GameObject _missile;
        /// <summary>
        /// The index of the attack-clip frame on which the missile leaves.
        /// </summary>
        protected int fireOnIndex = 4;

        public override bool Attack(GameObject attackGameObject)
		{
			if (!IsState(Enums.State.Idle))
				return false;

            Command.Instance.FogMap.revealAround(GetNode(), 1);

            fired = false;
            // The missile deals the damage, so Unit.Update must not deal the melee hit too.
            AttackPerformed = true;

			AttackTarget = null;
			AttackTarget = attackGameObject.GetComponent<Selectable> ();
			Vector2 direct = attackGameObject.transform.position - transform.position;
			direct.Normalize();
			// Each axis is rounded to -1, 0 or 1 and then normalized again, so a diagonal facing
			// is set from (0.71, 0.71).
			direct = new Vector2(Mathf.Round(direct.x), Mathf.Round(direct.y));
			SetDirectionFromVector(direct.normalized);
			setAttackAnimation();

			if (attackGameObject.GetComponent<Selectable>()) {
				SetState (Enums.State.Attack);
				StartCoroutine (PerformAttack (AttackTarget));
			}
      return true;
		}

        public void Update()
        {
            base.Update();
			// The fired flag limits each attack to one missile, even if frame 4 stays active for
			// several updates; a target destroyed before that frame gets none.
			if (IsState (Enums.State.Attack) && AnimPlayer.index == fireOnIndex && !fired && AttackTarget != null) {
				if (AttackClip != null) {
					AudioSource.clip = AttackClip;
					AudioSource.pitch = AttackClipPitch;
					AudioSource.Play ();
                }
                Fire(AttackTarget.GetNode(), AttackTarget);
				fired = true;
			}
        }

		protected IEnumerator PerformAttack(Selectable attackedSelectable)
		{
			float time = 0;

			// Stunned frames do not count toward AttackTime. The state is set back to Attack every
			// frame until the time is used up.
			while (time < AttackTime) {
                if (IsState(Enums.State.Stunned))
                {
                    yield return null;
                    continue;
                }
				time = time + Time.deltaTime;
				SetState (Enums.State.Attack);
				yield return null;
			}
			SetState(Enums.State.Idle);
		}

        public virtual void Fire(Node node, Selectable target)
        {
            // The missile spawns 0.7 units ahead of the unit along its facing, for example 0.7
            // units to the right when facing right.
            _missilePosition = transform.position + 0.7f*new Vector3(GetDirectionVector().x, GetDirectionVector().y, 0f);
            _missile = Instantiate(MissilePrefab, _missilePosition, Quaternion.identity);
            _missile.GetComponent<Missile.Missile>().FireOn(node, this, target);
        }
    }
}
