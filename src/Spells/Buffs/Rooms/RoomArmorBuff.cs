namespace Assets.Scripts.Spells.Buffs.Rooms
{
    /// <summary>
    /// From the captured armory: "Our defense strenghtens!", 2 more defense.
    /// </summary>
    public class RoomArmorBuff : Buff
    {
        private const int DefenseBonus = 2;

        public override string GetName()
        {
            return "RoomArmor";
        }

        public override int getDefenseChange(int Defense, int DefenseChange)
        {
            return DefenseChange + DefenseBonus;
        }
    }
}
