using UnityEngine;

namespace Assets.Scripts.Spells
{
    /// <summary>
    /// Break Armor: the target's Defense drops to 0 for good, so later hits on it are no longer
    /// reduced by armor. The Captain casts it from next to the target.
    /// </summary>
    public class BreakShield : Spell
    {
        private const float Range = 1.5f;

        public override float GetRange()
        {
            return Range;
        }

        public override void Cast(GameObject caster, GameObject target)
        {
            target.GetComponent<Selectable>().Defense = 0;

            Destroy(gameObject);
        }
    }
}
