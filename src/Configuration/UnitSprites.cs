/*
 * Lets a unit sprite set fill in its clips: the base constructor asks the subclass for a clip list
 * and registers each clip.
 */
using System.Collections.Generic;
using Assets.Scripts.Animations;

namespace Assets.Scripts.Configuration
{
    public abstract class UnitSprites : ASpriteConfiguration
    {
        protected UnitSprites()
        {
            // This calls the abstract method below, so the subclass override runs before the
            // subclass's own constructor body.
            List<Clip> clips = GetAllClips();
            if (clips.Count > 0)
            {
                foreach (Clip clip in clips)
                {
                    AddClip(clip);
                }
            }
        }

        /// <summary>
        /// The new modifier hides the base dictionary-returning method here.
        /// </summary>
        protected new abstract List<Clip> GetAllClips();
    }
}
