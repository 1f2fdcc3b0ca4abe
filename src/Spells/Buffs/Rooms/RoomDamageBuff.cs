namespace Assets.Scripts.Spells.Buffs.Rooms
{
    /// <summary>
    /// From the captured arsenal: "Our weapons are sharper!", 5 more damage.
    /// </summary>
    public class RoomDamageBuff : Buff
    {
        private const int DamageBonus = 5;

        public override string GetName()
        {
            return "RoomDamage";
        }

        public override int getDamageChange(float Damage, int DamageChange)
        {
            return DamageChange + DamageBonus;
        }
    }
}
