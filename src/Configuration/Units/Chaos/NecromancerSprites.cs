/*
 * Points the sheet-based unit sprites at the chaos necromancer's sheet path.
 */
namespace Assets.Scripts.Configuration.Units.Chaos
{
    public class NecromancerSprites : SheetUnitSprites
    {
        protected override string Sheets
        {
            get { return "Sprites/units/chaos/necromancer/necromancer"; }
        }
    }
}
