/*
 * Loads the human captain's sheet sprites and, on top of the base clips, adds a set of cast clips
 * through AddAttackClips.
 */
using System.Collections.Generic;
using Assets.Scripts.Animations;

namespace Assets.Scripts.Configuration.Units.Human
{
    public class CaptainSprites : SheetUnitSprites
    {
        protected override string Sheets
        {
            get { return "Sprites/units/human/captain/captain"; }
        }

        protected override List<Clip> GetAllClips()
        {
            var clips = base.GetAllClips();
            // Casting a spell reuses the swing of the same direction.
            AddAttackClips(clips, "cast");
            return clips;
        }
    }
}
