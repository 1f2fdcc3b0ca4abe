/*
 * Animates a potion on a burner and gives it a green point light. Start builds a four-frame
 * bubbling loop (frames 0, 1, 2, 1) but does not activate it. Update switches the loop on once the
 * object's Node holds a GameEntity and plays it every frame after that. The light sits on a child
 * one unit off on z, with a range of 3.
 */
using Assets.Scripts.Animations;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class PotionOnBurner : Decoration
    {
        Light lightSource;

        public void Start()
        {
            base.Start();
            var frames = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/potion_on_burner");

            var animation = new Clip("animation");
            animation.CreateFrame(frames[0], 0.1f);
            animation.CreateFrame(frames[1], 0.1f);
            animation.CreateFrame(frames[2], 0.1f);
            animation.CreateFrame(frames[1], 0.1f);
            AnimPlayer.AddClip(animation);

            var anim = GetComponent<Animator>();

            var lightSourceObj = new GameObject
            {
                name = "LightSource"
            };
            lightSourceObj.transform.SetParent(transform, false);
            lightSourceObj.transform.localScale = transform.localScale;
            // The world position is set after parenting, so the offset is exactly one unit on z
            // whatever the parent's scale.
            lightSourceObj.transform.position = transform.position + new Vector3(0, 0, -1f);

            lightSource = lightSourceObj.AddComponent<Light>();
            lightSource.range = 3f;
            lightSource.type = LightType.Point;
            lightSource.spotAngle = 115f;
            lightSource.color = Color.green;
            lightSource.renderMode = LightRenderMode.ForceVertex;
        }

        public void Update()
        {
            if (Node.GameEntity != null)
                AnimPlayer.SetActiveClip("animation");
            // Nothing plays until the clip has been activated at least once; after that it keeps
            // playing even if the node empties.
            if (AnimPlayer.activeClip != null)
            {
                AnimPlayer.Play(false);
            }
        }
    }
}
