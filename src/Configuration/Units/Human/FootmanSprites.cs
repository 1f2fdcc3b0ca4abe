/*
 * Points the sheet-based unit sprites at the human footman's sheet path.
 */
namespace Assets.Scripts.Configuration.Units.Human
{
    public class FootmanSprites : SheetUnitSprites
    {
        protected override string Sheets
        {
            get { return "Sprites/units/human/footman/footman"; }
        }
    }
}
