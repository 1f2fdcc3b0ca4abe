namespace Assets.Scripts.Spells.Buffs
{
    /// <summary>
    /// Marks a wounded unit waiting for the surgeon (LevelDemo): the SpriteRenderer LevelDemo puts
    /// on the buff shows a bleeding mark above the unit until the buff is removed.
    /// </summary>
    public class WoundedBuff : Buff
    {
        public void Start()
        {
            ShowIcon("bleed_icon");
        }

        public override string GetName()
        {
            return "Wounded";
        }
    }
}
