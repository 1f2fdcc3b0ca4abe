using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Hover outline around an object's sprite, drawn by the "Outline Camera". There is no
    /// renderer, so it only keeps its settings.
    /// </summary>
    public class Outline : MonoBehaviour
    {
        /// <summary>
        /// True hides the outline.
        /// </summary>
        public bool eraseRenderer;

        /// <summary>
        /// Index of the outline colour.
        /// </summary>
        public int color;
    }
}
