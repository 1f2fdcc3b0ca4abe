/*
 * An animated selection marker for a Selectable. Start builds the clip from the select sheet, or
 * from the hero-select sheet with two extra frames when the selectable has a Captain component.
 * Update plays the clip, keeps the marker drawn just behind the selectable, and tints it green.
 * The selectable field must be assigned before Start, which uses it without a null check.
 */
using UnityEngine;
using Assets.Scripts.Map;
using Assets.Scripts.Animations;

namespace Assets.Scripts.Units
{
    public class Select : MonoBehaviour
    {
        public Selectable selectable;
        private AnimationPlayer animPlayer;
        public void Start()
        {
            animPlayer = new AnimationPlayer(gameObject);

            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/select");
            if(selectable.GetComponent<Assets.Scripts.Units.Human.Captain>() != null)
            {
                sprites = Resources.LoadAll<Sprite>("Sprites/hero-select");
                selectable.Selector.GetComponent<SpriteRenderer>().sprite = sprites[0];
            }
            Clip selectClip = new Clip("select");
            // Six frames of 0.1 s make a 0.6 s cycle. A Captain gets eight frames, or 0.8 s.
            selectClip.CreateFrame(sprites[0], 0.1f);
            selectClip.CreateFrame(sprites[1], 0.1f);
            selectClip.CreateFrame(sprites[2], 0.1f);
            selectClip.CreateFrame(sprites[3], 0.1f);
            selectClip.CreateFrame(sprites[4], 0.1f);
            selectClip.CreateFrame(sprites[5], 0.1f);
            if(selectable.GetComponent<Assets.Scripts.Units.Human.Captain>() != null)
            {
                selectClip.CreateFrame(sprites[6], 0.1f);
                selectClip.CreateFrame(sprites[7], 0.1f);
            }
            animPlayer.AddClip(selectClip);

            animPlayer.SetActiveClip("select");
        }

        public void Update()
        {

            // Returns before touching any renderer when the selectable is gone or was never set.
            if (selectable == null)
            {
                return;
            }
            animPlayer.Play();

            SpriteRenderer selectableRenderer = selectable.gameObject.GetComponent<SpriteRenderer>();
            if (selectableRenderer != null)
            {
                // One below the selectable's order, so the marker draws underneath it.
                gameObject.GetComponent<Renderer>().sortingOrder = selectableRenderer.sortingOrder - 1;
                // Select color
                gameObject.GetComponent<SpriteRenderer>().color = new Color32(0, 255, 0, 255);
            }
        }
    }
}
