/*
 * Holds one message's sprite, author, text and delay. The constructor fixes the values, and the
 * getters only read them back; there are no setters.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class UIMessage
    {
        private Sprite _sprite;
        private string _text;
        private string _author;
        private float _delay;

        /// <summary>
        /// Note the parameter order: author comes before text.
        /// </summary>
        public UIMessage(Sprite sprite, string author, string text, float delay)
        {
            _author = author;
            _sprite = sprite;
            _text = text;
            _delay = delay;
        }

        public string GetAuthor()
        {
            return _author;
        }

        public Sprite GetSprite()
        {
            return _sprite;
        }

        public string GetText()
        {
            return _text;
        }

        public float GetDelay()
        {
            return _delay;
        }
    }
}
