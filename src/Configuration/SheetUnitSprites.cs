using System.Collections.Generic;
using Assets.Scripts.Animations;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.Configuration
{
    /// <summary>
    /// Sprite set read from a unit's three sheets, "&lt;Sheets&gt;-move", "-attack" and "-death": walk,
    /// attack and die clips, and the still sprite of each direction.
    /// </summary>
    public abstract class SheetUnitSprites : UnitSprites
    {
        /// <summary>
        /// Clip name endings in sheet order; left-facing directions reuse these mirrored.
        /// </summary>
        private static readonly string[] Facings = { "Up", "UpRight", "Right", "DownRight", "Down" };

        /// <summary>
        /// Path and name prefix of the sheets, e.g. "Sprites/units/human/footman/footman". Read while
        /// the base constructor runs, so it must not depend on fields.
        /// </summary>
        protected abstract string Sheets { get; }

        /// <summary>
        /// The first frame of each direction on the move sheet, four frames per direction; the
        /// left facings (after Down, clockwise) take the right ones' sprites.
        /// </summary>
        public override Dictionary<Directions, Sprite> GetAllDirections()
        {
            var sprites = Resources.LoadAll<Sprite>(Sheets + "-move");
            var dictionary = new Dictionary<Directions, Sprite>();
            for (int facing = 0; facing < 8; facing++)
            {
                dictionary.Add((Directions)facing, sprites[4 * (facing <= 4 ? facing : 8 - facing)]);
            }

            return dictionary;
        }

        protected override List<Clip> GetAllClips()
        {
            var clips = new List<Clip>();
            AddMoveClips(clips, "walk", Sheets + "-move");
            AddAttackClips(clips, "attack");

            // The corpse is left on frame 4.
            var sprites = Resources.LoadAll<Sprite>(Sheets + "-death");
            var die = new Clip("die");
            for (int frame = 0; frame < 5; frame++)
            {
                die.CreateFrame(sprites[frame]);
            }
            clips.Add(die);

            return clips;
        }

        /// <summary>
        /// One clip per direction from a move sheet, which holds four frames per direction, one
        /// direction after the other.
        /// </summary>
        protected static void AddMoveClips(List<Clip> clips, string name, string sheet)
        {
            var sprites = Resources.LoadAll<Sprite>(sheet);
            for (int facing = 0; facing < Facings.Length; facing++)
            {
                var clip = new Clip(name + Facings[facing]);
                for (int frame = 0; frame < 4; frame++)
                {
                    clip.CreateFrame(sprites[facing * 4 + frame]);
                }
                clips.Add(clip);
            }
        }

        /// <summary>
        /// One clip per direction from the attack sheet, which has one column per direction and five
        /// rows; the blow lands on frame 4.
        /// </summary>
        protected void AddAttackClips(List<Clip> clips, string name)
        {
            var sprites = Resources.LoadAll<Sprite>(Sheets + "-attack");
            for (int facing = 0; facing < Facings.Length; facing++)
            {
                var clip = new Clip(name + Facings[facing]);
                for (int row = 0; row < 5; row++)
                {
                    clip.CreateFrame(sprites[facing + row * 5]);
                }
                clips.Add(clip);
            }
        }
    }
}
