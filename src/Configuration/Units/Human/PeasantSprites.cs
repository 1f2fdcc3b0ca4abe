using System.Collections.Generic;
using Assets.Scripts.Animations;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.Configuration.Units.Human
{
    public class PeasantSprites : UnitSprites
    {
        /// <summary>
        /// Clip name endings in sheet order; left-facing directions reuse these mirrored.
        /// </summary>
        private static readonly string[] Facings = { "Up", "UpRight", "Right", "DownRight", "Down" };

        public PeasantSprites()
        {
        }

        /// <summary>
        /// The first frame of each direction on the move sheet, four frames per direction.
        /// </summary>
        public override Dictionary<Directions, Sprite> GetAllDirections()
        {
            var sprites = Resources.LoadAll<Sprite>("Sprites/units/human/peasant/peasant-move");
            var dictionary = new Dictionary<Directions, Sprite>();
            dictionary.Add(Directions.Up, sprites[0]);
            dictionary.Add(Directions.UpRight, sprites[4]);
            dictionary.Add(Directions.Right, sprites[8]);
            dictionary.Add(Directions.DownRight, sprites[12]);
            dictionary.Add(Directions.Down, sprites[16]);
            dictionary.Add(Directions.DownLeft, sprites[12]);
            dictionary.Add(Directions.Left, sprites[8]);
            dictionary.Add(Directions.UpLeft, sprites[4]);

            return dictionary;
        }

        protected override List<Clip> GetAllClips()
        {
            var clips = new List<Clip>();

            // The move sheet holds four frames per direction, one direction after the other.
            var sprites = Resources.LoadAll<Sprite>("Sprites/units/human/peasant/peasant-move");
            for (int facing = 0; facing < Facings.Length; facing++)
            {
                var walk = new Clip("walk" + Facings[facing]);
                for (int frame = 0; frame < 4; frame++)
                {
                    walk.CreateFrame(sprites[facing * 4 + frame]);
                }
                clips.Add(walk);
            }

            // Walking with wood or gold: a second move sheet of the same layout.
            sprites = Resources.LoadAll<Sprite>("Sprites/units/human/peasant/peasant-carry-move");
            for (int facing = 0; facing < Facings.Length; facing++)
            {
                var walkCarry = new Clip("walkCarry" + Facings[facing]);
                for (int frame = 0; frame < 4; frame++)
                {
                    walkCarry.CreateFrame(sprites[facing * 4 + frame]);
                }
                clips.Add(walkCarry);
            }

            // The attack sheet has one column per direction and five rows; the blow lands on
            // frame 4. Chopping swings the same axe, its sound on frame 4 too.
            sprites = Resources.LoadAll<Sprite>("Sprites/units/human/peasant/peasant-attack");
            for (int facing = 0; facing < Facings.Length; facing++)
            {
                var attack = new Clip("attack" + Facings[facing]);
                for (int row = 0; row < 5; row++)
                {
                    attack.CreateFrame(sprites[facing + row * 5]);
                }
                clips.Add(attack);

                var chop = new Clip("chop" + Facings[facing]);
                for (int row = 0; row < 5; row++)
                {
                    chop.CreateFrame(sprites[facing + row * 5]);
                }
                clips.Add(chop);
            }

            // The corpse is left on frame 4.
            sprites = Resources.LoadAll<Sprite>("Sprites/units/human/peasant/peasant-death");
            var die = new Clip("die");
            for (int frame = 0; frame < 5; frame++)
            {
                die.CreateFrame(sprites[frame]);
            }
            clips.Add(die);

            return clips;
        }
    }
}
