using UnityEngine;

namespace Assets.Scripts.Spells.Buffs.Rooms
{
    /// <summary>
    /// From the captured main hall: "Our regeneration increases!", 1 hit point each second for as
    /// long as the buff is on.
    /// </summary>
    public class RoomDinnerBuff : Buff
    {
        private const int HitPointsPerSecond = 1;

        private float _time;

        public override string GetName()
        {
            return "RoomDinner";
        }

        public void Update()
        {
            _time += Time.deltaTime;
            if (_time >= 1f)
            {
                _time -= 1f;
                Heal(HitPointsPerSecond);
            }
        }
    }
}
