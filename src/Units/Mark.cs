/*
 * Shows a short colored animation beneath another game object. Awake adds the renderer and builds
 * the clip, and Init must run next to attach the mark to its owner and pick its color. Update then
 * plays the clip each frame and hides the owner's selection marker. Once the player reports no
 * active clip, the mark destroys itself and shows the selector again.
 */
using UnityEngine;
using Assets.Scripts.Animations;

namespace Assets.Scripts.Units
{
    public class Mark : MonoBehaviour
    {
        private AnimationPlayer _animPlayer;
        private SpriteRenderer _spriteRenderer;

        private GameObject _owner;
        private Enums.Relationship _relationShip;

        public void Awake()
        {
            _spriteRenderer = gameObject.AddComponent<SpriteRenderer>();
            _animPlayer = new AnimationPlayer(gameObject);

            Sprite[] sprites = Resources.LoadAll<Sprite>("Sprites/mark");

            // Eleven frames of 0.1 s bounce through sprites 0, 1, 2, 1, so one play lasts 1.1 s.
            // The mark sheet needs at least three sprites.
            Clip markClip = new Clip("mark");
            markClip.CreateFrame(sprites[0], 0.1f);
            markClip.CreateFrame(sprites[1], 0.1f);
            markClip.CreateFrame(sprites[2], 0.1f);
            markClip.CreateFrame(sprites[1], 0.1f);
            markClip.CreateFrame(sprites[0], 0.1f);
            markClip.CreateFrame(sprites[1], 0.1f);
            markClip.CreateFrame(sprites[2], 0.1f);
            markClip.CreateFrame(sprites[1], 0.1f);
            markClip.CreateFrame(sprites[0], 0.1f);
            markClip.CreateFrame(sprites[1], 0.1f);
            markClip.CreateFrame(sprites[2], 0.1f);

            _animPlayer.AddClip(markClip);

            _animPlayer.SetActiveClip("mark");
        }

        public void Init(GameObject owner, Enums.Relationship relationShip)
        {
            _owner = owner;
            // Passing false keeps the local values, so the next line places the mark 0.40 units
            // below the owner's origin, and the mark then follows the owner.
            transform.SetParent(owner.transform, false);
            transform.localPosition=new Vector3(0, -0.40f, 0);

            // A relationship value not listed here leaves the renderer's default color.
            switch (relationShip)
            {
                case Enums.Relationship.Ally:
                    _spriteRenderer.color = Color.green;
                    break;
                case Enums.Relationship.Enemy:
                    _spriteRenderer.color = Color.red;
                    break;
                case Enums.Relationship.Neutral:
                    _spriteRenderer.color = Color.yellow;
                    break;
            }
        }

        public void Update()
        {
            _owner.GetComponent<Selectable>().Selector.gameObject.SetActive(false);
            
            _animPlayer.Play(false);
         
            // The mark sits one below the owner's order on the same layer, so it draws behind the
            // owner.
            _spriteRenderer.sortingOrder = _owner.GetComponent<SpriteRenderer>().sortingOrder - 1;
            _spriteRenderer.sortingLayerID = _owner.GetComponent<SpriteRenderer>().sortingLayerID;
            if (_animPlayer.activeClip != null)
                return;

            // Destroy takes effect after this frame, so the next line still runs and brings the
            // selector back.
            Destroy(gameObject);
            _owner.GetComponent<Selectable>().Selector.gameObject.SetActive(true);
        }
    }
}
