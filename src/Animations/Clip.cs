using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.Animations
{
    /// <summary>
    /// A named sequence of frames. A clip holds no playing state, so one clip from a sprite
    /// configuration is shared by every unit of that type.
    /// </summary>
    public class Clip
    {
        private readonly string _name;
        private readonly List<Frame> _frames = new List<Frame>();

        public Clip(string name)
        {
            _name = name;
        }

        public void CreateFrame(Sprite sprite, float duration = 0.1f)
        {
            _frames.Add(new Frame(sprite, duration));
        }

        public string GetName()
        {
            return _name;
        }

        public List<Frame> GetFrames()
        {
            return _frames;
        }
    }
}
