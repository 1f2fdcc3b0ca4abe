/*
 * Holds a named collection of animation clips for a sprite set. Subclasses register clips through
 * chained AddClip calls and supply a sprite for each facing direction.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Animations;
using Assets.Scripts.Enums;

namespace Assets.Scripts.Configuration
{
    public abstract class ASpriteConfiguration
    {
        protected ASpriteConfiguration()
        {
            Clips = new Dictionary<string, Clip>();
        }

        protected Dictionary<string, Clip> Clips { get; set; }

        protected ASpriteConfiguration AddClip(string name, Clip clip)
        {
            Clips.Add(name, clip);
            return this;
        }
        /// <summary>
        /// The clip's own name is the key; Dictionary.Add throws if a clip with that name is
        /// already registered.
        /// </summary>
        protected ASpriteConfiguration AddClip(Clip clip)
        {
            Clips.Add(clip.GetName(), clip);
            return this;
        }

        /// <summary>
        /// Returns a shallow copy, so callers can't add or remove entries in the stored set.
        /// </summary>
        public Dictionary<string, Clip> GetAllClips()
        {
            return new Dictionary<string, Clip>(Clips);
        }

        public abstract Dictionary<Directions, Sprite> GetAllDirections();
    }
}
