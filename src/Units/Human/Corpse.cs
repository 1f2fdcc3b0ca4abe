using System.Collections.Generic;
using Assets.Scripts.Animations;
using UnityEngine;

namespace Assets.Scripts.Units.Human
{
    /// <summary>
    /// Leftover body that moves through four decay sprites and then removes itself.
    /// </summary>
    public class Corpse : Decoration
    {
        /// <summary>
        ///  Stage of decay represents the starting sprite of the corpse animation.
        ///  if value is 3 then the animation will start with the last sprite which is the most decayed state,
        ///  therefore the animation will not be played.
        /// </summary>
        public int StageOfDecay;

        /// <summary>
        /// Corpse will remain in its current stage of decay, meaning animation will not be played.
        /// </summary>
        public bool NoDecay;

        /// <summary>
        /// Sprites used for the animation
        /// </summary>
        public List<Sprite> Sprites;

        public void Awake()
        {
            base.Awake();
            // The order is forced to 50 in Awake, Start, every Update and in the sorting override,
            // so the usual depth sorting never moves a corpse in front of units.
            GetComponent<SpriteRenderer>().sortingOrder = 50;
        }
        
        public void Start()
        {
            base.Start();
            // Zero weight so the corpse does not count as taking up its tile.
            Weight = 0;
            
            AnimPlayer = new AnimationPlayer(gameObject);
            
            var decayClip = new Clip("decay");
            // Each frame is held for 15 seconds; Sprites needs at least four entries.
            decayClip.CreateFrame(Sprites[0], 15);
            decayClip.CreateFrame(Sprites[1], 15);
            decayClip.CreateFrame(Sprites[2], 15);
            decayClip.CreateFrame(Sprites[3], 15);
            
            AnimPlayer.AddClip(decayClip);
            AnimPlayer.SetActiveClip("decay");
            // Starting index sets how far decay has already gone. It is clamped only in the
            // NoDecay branch.
            AnimPlayer.index = StageOfDecay;

            GetComponent<SpriteRenderer>().sortingOrder = 50;

            if (NoDecay)
            {
                StageOfDecay = Mathf.Clamp(StageOfDecay, 0, 3);
                SpriteRenderer.sprite = Sprites[StageOfDecay];
            }
        }

        public void SetScaleX(bool scaleX)
        {
            GetComponent<SpriteRenderer>().flipX = scaleX;
        }
        
        public void Update()
        {
            if (!NoDecay)
            {
                AnimPlayer.Play(false);
            }
            
            GetComponent<SpriteRenderer>().sortingOrder = 50; // override 
            
            // Once the player reports no active clip, the decay is over and the object is removed.
            if (AnimPlayer.activeClip == null)
            {
                Destroy(gameObject);
            }
        }

        public override void RecalculateSortingOrder()
        {
            GetComponent<SpriteRenderer>().sortingOrder = 50;
        }
        
    }
}
