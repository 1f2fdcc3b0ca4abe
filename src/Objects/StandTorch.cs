/*
 * Sets up a torch on a stand for the Torch base. Init loads the on and off sounds, the unlit
 * sprite and a seven-frame burning loop at 0.06 s per frame. It then adds a white point light with
 * a range of 12 on a child three units off on z. It ends by calling Light or Quench according to
 * Burning, so the starting state follows that value as it stands when Init runs.
 */
using Assets.Scripts.Animations;
using Assets.Scripts.Map;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class StandTorch : Torch
    {
        public override void Init()
        {
            _offClip = Resources.Load<AudioClip>("Sound/environment/torch-off");
            _onClip = Resources.Load<AudioClip>("Sound/environment/torch-on");
            _unlitSprite = Resources.Load<Sprite>("Sprites/tilesets/dungeon/torch-on-stand-unlit");
            var frames = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/torch-on-stand");
            var burning = new Clip("burning");
            burning.CreateFrame(frames[0], 0.06f);
            burning.CreateFrame(frames[1], 0.06f);
            burning.CreateFrame(frames[2], 0.06f);
            burning.CreateFrame(frames[3], 0.06f);
            burning.CreateFrame(frames[4], 0.06f);
            burning.CreateFrame(frames[5], 0.06f);
            burning.CreateFrame(frames[6], 0.06f);
            AnimPlayer.AddClip(burning);

            var lightSourceObj = new GameObject {name = "LightSource"};
            lightSourceObj.transform.SetParent(transform, false);
            lightSourceObj.transform.localScale = transform.localScale;
            // The offset is applied in world space after parenting, so it is three units on z
            // whatever the parent's scale.
            lightSourceObj.transform.position = transform.position + new Vector3(0, 0, -3f);

            lightSource = lightSourceObj.AddComponent<Light>();
            lightSource.range = 12f;
            lightSource.type = LightType.Point;
            lightSource.spotAngle = 115f;
            lightSource.color = Color.white;
            lightSource.renderMode = LightRenderMode.ForceVertex;

            if (Burning)
                Light();
            else
                Quench();
        }
    }
}
