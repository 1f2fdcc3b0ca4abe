/*
 * A decoration whose animation starts when its node holds a GameEntity: a 2 second still frame,
 * then a short three-frame motion, 2.7 seconds in all.
 */
namespace Assets.Scripts.Objects
{
    using Assets.Scripts.Animations;
    using UnityEngine;

    public class Hand : Decoration
    {
        public new void Start()
        {
            base.Start();

            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/hand");
            Clip clip = new Clip("animation");
            clip.CreateFrame(sprites[0], 2f);
            clip.CreateFrame(sprites[1], 0.1f);
            clip.CreateFrame(sprites[2], 0.5f);
            clip.CreateFrame(sprites[1], 0.1f);
            AnimPlayer.AddClip(clip);

            Animator animator = GetComponent<Animator>();
        }

        /// <summary>
        /// Hides the base Update rather than calling it. Node must already be set, as
        /// PlaceDecoration does, and Play runs only once a clip is active.
        /// </summary>
        public new void Update()
        {
            if (Node.GameEntity != null)
            {
                AnimPlayer.SetActiveClip("animation");
            }

            if (AnimPlayer.activeClip != null)
            {
                AnimPlayer.Play();
            }
        }
    }
}
