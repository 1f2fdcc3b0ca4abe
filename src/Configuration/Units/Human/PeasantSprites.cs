using System.Collections.Generic;
using Assets.Scripts.Animations;

namespace Assets.Scripts.Configuration.Units.Human
{
    public class PeasantSprites : SheetUnitSprites
    {
        protected override string Sheets
        {
            get { return "Sprites/units/human/peasant/peasant"; }
        }

        protected override List<Clip> GetAllClips()
        {
            var clips = base.GetAllClips();
            // Walking with wood or gold: a second move sheet of the same layout.
            AddMoveClips(clips, "walkCarry", Sheets + "-carry-move");
            // Chopping swings the same axe, its sound on frame 4 too.
            AddAttackClips(clips, "chop");
            return clips;
        }
    }
}
