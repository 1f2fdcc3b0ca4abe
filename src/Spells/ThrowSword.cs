using System.Collections;
using Assets.Scripts.Units;
using Assets.Scripts.Units.Missile;
using UnityEngine;

namespace Assets.Scripts.Spells
{
    /// <summary>
    /// The Captain throws his sword: the target loses 50 hit points and, if it lives, stands
    /// stunned for 3 seconds. Both take effect at once; the flying sword only shows the throw and
    /// removes itself, and this spell's object, when it reaches the target.
    /// </summary>
    public class ThrowSword : Spell
    {
        private const float Range = 4.5f;
        private const int Damage = 50;
        private const float StunDuration = 3f;

        public override float GetRange()
        {
            return Range;
        }

        public override void Cast(GameObject caster, GameObject target)
        {
            Selectable targetSelectable = target.GetComponent<Selectable>();
            Unit targetUnit = target.GetComponent<Unit>();

            // As in Unit.DoDamage: the target answers the attack, then loses its hit points (and
            // dies at 0).
            if (targetUnit != null)
            {
                targetUnit.AttackedBy(caster.GetComponent<Selectable>());
            }

            targetSelectable.ChangeHp(-Damage);

            if (targetUnit != null && targetSelectable.HitPoints > 0)
            {
                targetUnit.Stun(StunDuration);
            }

            StartCoroutine(Throw(caster.transform.position, target.transform));
        }

        private IEnumerator Throw(Vector3 start, Transform target)
        {
            GameObject sword = new GameObject("Sword");
            sword.transform.position = start;
            sword.AddComponent<SpriteRenderer>().sortingLayerName = "Unit";
            Sword missile = sword.AddComponent<Sword>();

            // Snapped to one of eight directions, as Missile.FireOn does.
            Vector3 direction = target.position - start;
            direction.Normalize();
            missile.setSprite(new Vector2(Mathf.Round(direction.x), Mathf.Round(direction.y)));

            // Flies at the Sword missile's speed; a target destroyed meanwhile ends the flight.
            while (target != null && (sword.transform.position - target.position).sqrMagnitude > 0.1f)
            {
                sword.transform.position = Vector3.MoveTowards(sword.transform.position, target.position, Time.deltaTime / missile.MoveTime);

                yield return null;
            }

            Destroy(sword);
            Destroy(gameObject);
        }
    }
}
