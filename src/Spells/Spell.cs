using UnityEngine;

namespace Assets.Scripts.Spells
{
    /// <summary>
    /// A spell on its own GameObject, handed to CastBehavior. The caster walks within GetRange()
    /// of the target, and Unit.Cast calls Cast, which takes effect at once.
    /// </summary>
    public abstract class Spell : MonoBehaviour
    {
        public abstract float GetRange();

        public abstract void Cast(GameObject caster, GameObject target);
    }
}
