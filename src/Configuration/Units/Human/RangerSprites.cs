/*
 * Points the sheet-based unit sprites at the human ranger's sheet path.
 */
namespace Assets.Scripts.Configuration.Units.Human
{
    public class RangerSprites : SheetUnitSprites
    {
        protected override string Sheets
        {
            get { return "Sprites/units/human/ranger/ranger"; }
        }
    }
}
