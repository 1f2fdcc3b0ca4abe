namespace Assets.Scripts.Spells.Buffs
{
    /// <summary>
    /// Marks a stunned unit. Unit.Stun adds it and times the stun itself; the buff takes itself
    /// off once the unit is no longer stunned.
    /// </summary>
    public class StunBuff : Buff
    {
        public override string GetName()
        {
            return "Stun";
        }

        public void Update()
        {
            if (!GetTarget().IsState(Enums.State.Stunned))
            {
                // The target drops a destroyed buff from its stats.
                Destroy(gameObject);
            }
        }
    }
}
