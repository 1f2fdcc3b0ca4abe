using Assets.Scripts.Animations;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    /// <summary>
    /// The Torchlight by default burns without human interaction, 
    /// but can be quenched/lighted by using it on a unit.
    /// </summary>
    public class Torch : Interactive
    {
        /// <summary>
        /// Inner light source that emits the light around the torch
        /// </summary>
        protected Light lightSource;

        /// <summary>
        /// Our own unlit sprite
        /// </summary>
        protected Sprite _unlitSprite;

        protected AudioClip _offClip;
        protected AudioClip _onClip;

        /// <summary>
        /// Maximum luminosity of the lightsource
        /// </summary>
        protected float _maximumLuminosity = 1.5f;

        public bool Burning = true;

        /// <summary>
        /// Start must add the AudioSource before calling Init, because Init ends in Light or
        /// Quench, and both fetch that AudioSource to play a clip.
        /// </summary>
        public void Start()
        {
            base.Start();

            // Add an audio source for the torch
            AudioSource audio = gameObject.AddComponent<AudioSource>();
            // Fully 3D sound with linear rolloff, so the crackle fades to silence 18 units from
            // the torch.
            audio.spatialBlend = 1.0f;
            audio.spread = 180.0f;
            audio.maxDistance = 18.0f;
            audio.rolloffMode = AudioRolloffMode.Linear;
            audio.dopplerLevel = 0.0f;

            _repeatable = true;

            Init();
        }

        /// <summary>
        /// Different classes need different settings.
        /// </summary>
        public virtual void Init()
        {
            // Load the torch sounds
            _offClip = Resources.Load<AudioClip>("Sound/environment/torch-off");
            _onClip = Resources.Load<AudioClip>("Sound/environment/torch-on");

            // Load our own unlit sprite
            _unlitSprite = Resources.Load<Sprite>("Sprites/tilesets/dungeon/torch-unlit");

            // The sheet must hold at least seven sprites, since frames 0 to 6 are read by index.
            Sprite[] spriteBundle = Resources.LoadAll<Sprite>("Sprites/tilesets/dungeon/torch");
            
            // Load the torch animations from the file
            Clip burning = new Clip("burning");
            // Seven frames of 0.06 s each make one burning cycle of 0.42 s.
            burning.CreateFrame(spriteBundle[0], 0.06f);
            burning.CreateFrame(spriteBundle[1], 0.06f);
            burning.CreateFrame(spriteBundle[2], 0.06f);
            burning.CreateFrame(spriteBundle[3], 0.06f);
            burning.CreateFrame(spriteBundle[4], 0.06f);
            burning.CreateFrame(spriteBundle[5], 0.06f);
            burning.CreateFrame(spriteBundle[6], 0.06f);
            
            AnimPlayer.AddClip(burning);

            // Create the light
            GameObject lightChild = new GameObject();
            lightChild.name = "LightSource";
            lightChild.transform.SetParent(transform, false);
            lightChild.transform.localScale = transform.localScale;
            // The light sits 3 units along negative z from the torch so it shines onto the sprite
            // plane instead of lying inside it.
            lightChild.transform.position = transform.position + new Vector3(0, 0, -3);
            lightSource = lightChild.AddComponent<Light>();
            lightSource.range = 15;
            lightSource.type = LightType.Spot;
            lightSource.spotAngle = 115;
            lightSource.color = Color.white;
            lightSource.renderMode = LightRenderMode.ForcePixel;

            // This applies the Burning value set in the inspector, so either state also plays its
            // sound once at startup.
            if (Burning) Light();
            else Quench();
        }

        public override void Interact(Unit unit)
        {
            base.Interact(unit);
            if (Burning)
            {
                Quench();
            }
            else
            {
                Light();
            }
        }

        public void Update()
        {
            // Animate if required
            base.Update();
            // Passing true makes the burning clip loop.
            if (AnimPlayer.activeClip != null) AnimPlayer.Play(true);

            // Fade the lights on and off, depending on the state
            if (Burning && lightSource.intensity < _maximumLuminosity)
            {
                // Fades up at 10 per second, so 0 to 1.5 takes about 0.15 s; the clamp stops the
                // last frame overshooting the maximum.
                lightSource.intensity += 10 * Time.deltaTime;
                lightSource.intensity = Mathf.Clamp(lightSource.intensity, 0, _maximumLuminosity);
            }
            if (!Burning && lightSource.intensity > 0)
            {
                // Fades down at 15 per second, so 1.5 to 0 takes about 0.1 s.
                lightSource.intensity -= 15 * Time.deltaTime;

                // With a maximum of 1.5 this is true on the first fading frame, so the unlit
                // sprite appears as soon as quenching starts.
                if (lightSource.intensity <= 5)
                {
                    // Swap to non-animating sprite
                    SpriteRenderer.sprite = _unlitSprite;
                }
            }
        }

        public void Light()
        {
            GetComponent<AudioSource>().clip = _onClip;
            GetComponent<AudioSource>().Play();

            Burning = true;
            AnimPlayer.SetActiveClip("burning");
        }

        public void Quench()
        {
            GetComponent<AudioSource>().clip = _offClip;
            GetComponent<AudioSource>().Play();

            Burning = false;
            AnimPlayer.ResetActiveClip();
        }
    }
}
