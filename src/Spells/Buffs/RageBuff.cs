using UnityEngine;

namespace Assets.Scripts.Spells.Buffs
{
    /// <summary>
    /// Rage from the alchemy wing's potion: 10 more damage for 20 seconds.
    /// </summary>
    public class RageBuff : Buff
    {
        private const int DamageBonus = 10;
        private const float Duration = 20f;

        private float _time;

        public override string GetName()
        {
            return "Rage";
        }

        public override int getDamageChange(float Damage, int DamageChange)
        {
            return DamageChange + DamageBonus;
        }

        public void Update()
        {
            _time += Time.deltaTime;
            if (_time >= Duration)
            {
                // The target drops a destroyed buff from its stats.
                Destroy(gameObject);
            }
        }
    }
}
