/*
 * Builds the hunter's facing sprites and animation clips from three sliced sprite sheets:
 * movement, death and attack. Each clip is filled frame by frame from fixed indices into the
 * loaded sheet.
 */
using System.Collections.Generic;
using Assets.Scripts.Animations;
using Assets.Scripts.Configuration;
using Assets.Scripts.Enums;
using UnityEngine;

namespace Assets.Scripts.Configuration.Units.Chaos
{
    public class HunterSprites : UnitSprites
    {
        public HunterSprites()
        {
        }

        /// <summary>
        /// Loads the movement sheet on each call. Each direction uses the first frame of its
        /// four-frame walk block, so the sheet holds five blocks of four sprites.
        /// </summary>
        public override Dictionary<Directions, Sprite> GetAllDirections()
        {
            var sprites = Resources.LoadAll<Sprite>("Sprites/units/chaos/hunter/hunter-move-46x46");
            var dictionary = new Dictionary<Directions, Sprite>();
            dictionary.Add(Directions.Up, sprites[0]);
            dictionary.Add(Directions.UpRight, sprites[4]);
            dictionary.Add(Directions.Right, sprites[8]);
            dictionary.Add(Directions.DownRight, sprites[12]);
            dictionary.Add(Directions.Down, sprites[16]);
            // The left-facing directions reuse the sprites of their right-facing counterparts:
            // DownLeft matches DownRight, Left matches Right and UpLeft matches UpRight.
            dictionary.Add(Directions.DownLeft, sprites[12]);
            dictionary.Add(Directions.Left, sprites[8]);
            dictionary.Add(Directions.UpLeft, sprites[4]);

            return dictionary;

        }

        /// <summary>
        /// Runs from the base constructor. Each returned clip is registered under its own name, so
        /// the names must be unique.
        /// </summary>
        protected override List<Clip> GetAllClips()
        {
            var clips = new List<Clip>();
            var sprites = Resources.LoadAll<Sprite>("Sprites/units/chaos/hunter/hunter-death-56x48");

            // The death frames take the even indices 0 to 8 first, then the odd indices 1 to 7.
            var dyingClip = new Clip("die");
            dyingClip.CreateFrame(sprites[0]);
            dyingClip.CreateFrame(sprites[2]);
            dyingClip.CreateFrame(sprites[4]);
            dyingClip.CreateFrame(sprites[6]);
            dyingClip.CreateFrame(sprites[8]);
            dyingClip.CreateFrame(sprites[1]);
            dyingClip.CreateFrame(sprites[3]);
            dyingClip.CreateFrame(sprites[5]);
            dyingClip.CreateFrame(sprites[7]);
            clips.Add(dyingClip);
            
            sprites = Resources.LoadAll<Sprite>("Sprites/units/chaos/hunter/hunter-move-46x46");
            var up = new Clip("walkUp");
            // Each walk clip's first and third frames take an extra 0.2f argument; the second and
            // fourth frames use CreateFrame's default.
            up.CreateFrame(sprites[0], 0.2f);
            up.CreateFrame(sprites[1]);
            up.CreateFrame(sprites[2], 0.2f);
            up.CreateFrame(sprites[3]);
            clips.Add(up);

            var upRight = new Clip("walkUpRight");
            upRight.CreateFrame(sprites[4], 0.2f);
            upRight.CreateFrame(sprites[5]);
            upRight.CreateFrame(sprites[6], 0.2f);
            upRight.CreateFrame(sprites[7]);
            clips.Add(upRight);

            var right = new Clip("walkRight");
            right.CreateFrame(sprites[8], 0.2f);
            right.CreateFrame(sprites[9]);
            right.CreateFrame(sprites[10], 0.2f);
            right.CreateFrame(sprites[11]);
            clips.Add(right);

            var downRight = new Clip("walkDownRight");
            downRight.CreateFrame(sprites[12], 0.2f);
            downRight.CreateFrame(sprites[13]);
            downRight.CreateFrame(sprites[14], 0.2f);
            downRight.CreateFrame(sprites[15]);
            clips.Add(downRight);

            var down = new Clip("walkDown");
            down.CreateFrame(sprites[16], 0.2f);
            down.CreateFrame(sprites[17]);
            down.CreateFrame(sprites[18], 0.2f);
            down.CreateFrame(sprites[19]);
            clips.Add(down);


            // ATTACKS
            sprites = Resources.LoadAll<Sprite>("Sprites/units/chaos/hunter/hunter-attack-80x80");

            // The attack sheet is read in columns of five: start picks the direction and each +5
            // steps to the next frame. For example, start 1 gives frames 1, 6, 11, 16 and 21.
            int start = 1;
            var attackUp = new Clip("attackUp");
            attackUp.CreateFrame(sprites[start]);
            attackUp.CreateFrame(sprites[start + 5]);
            attackUp.CreateFrame(sprites[start + 10]);
            attackUp.CreateFrame(sprites[start + 15]);
            attackUp.CreateFrame(sprites[start + 20]);
            clips.Add(attackUp);

            // The same variable is reused for each new attack clip; only the name passed to Clip
            // and the start offset change.
            attackUp = new Clip("attackDownRight");
            start = 0;
            attackUp.CreateFrame(sprites[start]);
            attackUp.CreateFrame(sprites[start + 5]);
            attackUp.CreateFrame(sprites[start + 10]);
            attackUp.CreateFrame(sprites[start + 15]);
            attackUp.CreateFrame(sprites[start + 20]);
            clips.Add(attackUp);

            attackUp = new Clip("attackUpRight");
            start = 2;
            attackUp.CreateFrame(sprites[start]);
            attackUp.CreateFrame(sprites[start + 5]);
            attackUp.CreateFrame(sprites[start + 10]);
            attackUp.CreateFrame(sprites[start + 15]);
            attackUp.CreateFrame(sprites[start + 20]);
            clips.Add(attackUp);

            attackUp = new Clip("attackRight");
            start = 3;
            attackUp.CreateFrame(sprites[start]);
            attackUp.CreateFrame(sprites[start + 5]);
            attackUp.CreateFrame(sprites[start + 10]);
            attackUp.CreateFrame(sprites[start + 15]);
            attackUp.CreateFrame(sprites[start + 20]);
            clips.Add(attackUp);

            attackUp = new Clip("attackDown");
            start = 4;
            attackUp.CreateFrame(sprites[start]);
            attackUp.CreateFrame(sprites[start + 5]);
            attackUp.CreateFrame(sprites[start + 10]);
            attackUp.CreateFrame(sprites[start + 15]);
            attackUp.CreateFrame(sprites[start + 20]);
            clips.Add(attackUp);

            return clips;
        }
    }
}
