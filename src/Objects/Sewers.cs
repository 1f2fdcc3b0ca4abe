/*
 * Loops a sewage animation that Start builds and activates. The first frame rests for 10 s, then
 * frames 1 to 4 run and come back, with frame 4 held for 1 s, for about 11.6 s per cycle. Update
 * plays the loop every frame.
 */
using Assets.Scripts.Animations;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class Sewers : Decoration
    {
        public void Start()
        {
            base.Start();
            var frames = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/sewage");
            var animation = new Clip("animation");
            animation.CreateFrame(frames[0], 10f);
            animation.CreateFrame(frames[1], 0.1f);
            animation.CreateFrame(frames[2], 0.1f);
            animation.CreateFrame(frames[3], 0.1f);
            animation.CreateFrame(frames[4], 1f);
            animation.CreateFrame(frames[3], 0.1f);
            animation.CreateFrame(frames[2], 0.1f);
            animation.CreateFrame(frames[1], 0.1f);
            AnimPlayer.AddClip(animation);
            AnimPlayer.SetActiveClip("animation");
        }

        public void Update()
        {
            AnimPlayer.Play();
        }
    }
}
