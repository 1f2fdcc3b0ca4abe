namespace Assets.Scripts
{
    using Assets.Scripts.Animations;

    using UnityEngine;

    /// <summary>
    /// Is used to mark key places such as: clicked on tile or target of the moving items
    /// </summary>
    public class Marker : MonoBehaviour
    {
        /// <summary>
        /// The animation player
        /// </summary>
        public AnimationPlayer AnimPlayer;
        private bool _played = false;

        public void Awake()
        {
            AnimPlayer = new AnimationPlayer(gameObject);
            // The sheet needs at least six sprites, or this throws an index error.
            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/marker");
            Clip clip = new Clip("mark");
            clip.CreateFrame(sprites[0], 0.06f);
            clip.CreateFrame(sprites[1], 0.06f);
            clip.CreateFrame(sprites[2], 0.06f);
            clip.CreateFrame(sprites[3], 0.06f);
            clip.CreateFrame(sprites[4], 0.06f);
            clip.CreateFrame(sprites[5], 0.06f);
            AnimPlayer.AddClip(clip);
            GetComponent<SpriteRenderer>().sortingLayerName = "Preview";
        }

        public void Update()
        {
            AnimPlayer.Play();
            // The marker destroys itself once a Mark has started and the clip has finished, which
            // clears activeClip.
            if (_played && AnimPlayer.activeClip == null)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Marks the specific position.
        /// </summary>
        /// <param name="position">Position.</param>
        /// <param name="color">Color.</param>
        public void Mark(Vector3 position, Color color)
        {
            transform.position = position;
            AnimPlayer.SetActiveClip("mark");
            _played = true;

            GetComponent<SpriteRenderer>().color = color;
        }
    }
}
