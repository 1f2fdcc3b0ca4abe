using UnityEngine;

namespace Assets.Scripts.Animations
{
    /// <summary>
    /// One sprite of a clip and how long, in seconds, it stays on screen.
    /// </summary>
    public class Frame
    {
        private readonly Sprite _sprite;
        private readonly float _duration;

        public Frame(Sprite sprite, float duration)
        {
            _sprite = sprite;
            _duration = duration;
        }

        public Sprite GetSprite()
        {
            return _sprite;
        }

        public float GetDuration()
        {
            return _duration;
        }
    }
}
