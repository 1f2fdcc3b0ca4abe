using UnityEngine;

namespace Assets.Scripts.Spells.Buffs
{
    /// <summary>
    /// Healing over time: 10 hit points each second for 10 seconds, then the buff runs out.
    /// </summary>
    public class HealBuff : Buff
    {
        private const int HitPointsPerSecond = 10;
        private const int Seconds = 10;

        private float _time;
        private int _heals;

        public void Start()
        {
            // LevelDemo shows a potion above the unit.
            ShowIcon("item_health_small_icon");
        }

        public override string GetName()
        {
            return "Heal";
        }

        public void Update()
        {
            _time += Time.deltaTime;
            if (_time < 1f)
            {
                return;
            }

            _time -= 1f;
            Heal(HitPointsPerSecond);

            _heals++;
            if (_heals >= Seconds)
            {
                // The target drops a destroyed buff from its stats.
                Destroy(gameObject);
            }
        }
    }
}
