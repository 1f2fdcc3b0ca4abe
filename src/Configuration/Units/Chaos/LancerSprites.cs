/*
 * Points the sheet-based unit sprites at the chaos lancer's sheet path.
 */
namespace Assets.Scripts.Configuration.Units.Chaos
{
    public class LancerSprites : SheetUnitSprites
    {
        protected override string Sheets
        {
            get { return "Sprites/units/chaos/lancer/lancer"; }
        }
    }
}
