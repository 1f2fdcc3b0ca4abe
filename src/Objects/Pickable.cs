/*
 * Base for items lying on the map that a unit can pick up. Awake runs the subclass _init before
 * _initPopupText, so _title and _fontSize are in place when the hidden name label and its
 * background are built. Awake also adds 3D audio, a chest-opening clip that it makes active at
 * once, and a hidden outline. Hovering shows the label, the background and the outline. Pick puts
 * the GetObject result into the unit's backpack and destroys the map object, and Update advances
 * the clip every frame.
 */
using Assets.Scripts.Animations;
using Assets.Scripts.Backpack;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public abstract class Pickable : Decoration
    {
        protected AudioSource audioSource;
        protected int _fontSize;
        protected GameObject _popupText;
        protected GameObject _popupBackground;
        protected string _title;
        public bool _interacted;
        protected bool _hovered = false;
        protected Outline _outline;

        public void Awake()
        {
            base.Awake();
            // _init must run before _initPopupText, because the label copies _title and _fontSize
            // only once.
            _init();
            _initAudio();
            _initAnimationPlayer();
            _initPopupText();
            _outline = gameObject.AddComponent<Outline>();
            _outline.eraseRenderer = true;
        }

        public void Start()
        {
            BlockSorting = true;
            GetComponent<SpriteRenderer>().sortingOrder = 100;
        }

        protected virtual void _init()
        {
            // Overrides must call this base first, as every item class does, or the label's font
            // size stays 0.
            _fontSize = 30;
        }

        private void _initAnimationPlayer()
        {
            var frames = Resources.LoadAll<Sprite>("Sprites/item-chest");
            AnimPlayer = new AnimationPlayer(gameObject);

            // Shows the closed-chest frame until the clip advances.
            GetComponent<SpriteRenderer>().sprite=frames[0];

            var open = new Clip("open");
            open.CreateFrame(frames[0], 0.1f);
            open.CreateFrame(frames[1], 0.1f);
            open.CreateFrame(frames[2], 0.1f);
            // The open frame is held for 5 s. One pass runs 0,1,2,3,2,1,0 and lasts
            // 0.1+0.1+0.1+5+0.1+0.1+1 = 6.5 s.
            open.CreateFrame(frames[3], 5f);
            open.CreateFrame(frames[2], 0.1f);
            open.CreateFrame(frames[1], 0.1f);
            open.CreateFrame(frames[0], 1f);
            AnimPlayer.AddClip(open);
            AnimPlayer.SetActiveClip("open");
        }

        private void _initAudio()
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            audioSource.spatialBlend = 1f;
            audioSource.spread = 180f;
            audioSource.maxDistance = 25f;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.dopplerLevel = 0;
        }

        private void _initPopupText()
        {
            _popupText = Instantiate(Resources.Load<GameObject>("Prefabs/UI/popupText"));
            _popupText.name ="popupText";
            _popupText.transform.SetParent(transform, false);
            // Both the label and the background sit 0.8 units above the item's pivot.
            _popupText.transform.localPosition=new Vector3(0, 0.8f, 0);
            var assetTextMesh = _popupText.GetComponent<TextMesh>();

            assetTextMesh.alignment= TextAlignment.Center;
            assetTextMesh.fontSize=_fontSize;
            assetTextMesh.anchor=TextAnchor.MiddleCenter;
            assetTextMesh.characterSize=0.1f;
            assetTextMesh.text = _title;
            assetTextMesh.color=new Color32(211,150,40,255);

            _popupText.GetComponent<Renderer>().material = assetTextMesh.GetComponentInChildren<MeshRenderer>().material;
            _popupText.GetComponent<Renderer>().sortingLayerName = "UI";
            // The label is drawn at order 1000 and the background at 999 on the UI layer, so the
            // text is drawn over the panel.
            _popupText.GetComponent<Renderer>().sortingOrder = 1000;
            // Stays hidden until EnterHover.
            _popupText.GetComponent<Renderer>().enabled = false;
            _popupBackground = new GameObject();
            _popupBackground.name = "popupBackground";
            _popupBackground.transform.SetParent(transform, false);
            _popupBackground.transform.localPosition = new Vector3(0, 0.8f, 0);
            _popupBackground.AddComponent<SpriteRenderer>();
            _popupBackground.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("Sprites/ui/popup");
            _popupBackground.GetComponent<Renderer>().sortingLayerName = "UI";
            _popupBackground.GetComponent<Renderer>().sortingOrder = 999;
            _popupBackground.GetComponent<Renderer>().enabled = false;
        }

        public virtual void Pick(Unit unit)
        {
            // Each call builds a new backpack object. The map item is then destroyed, and Destroy
            // takes effect after the current frame.
            unit.Backpack.AddItem(GetObject());
            Destroy(gameObject);
        }

        public abstract BackpackItem GetObject();

        /// <summary>
        /// Unlike Interactive, hover has no condition: the label, panel and outline appear whenever
        /// the pointer enters.
        /// </summary>
        public virtual void EnterHover()
        {
            _popupText.GetComponent<Renderer>().enabled = true;
            _popupBackground.GetComponent<Renderer>().enabled = true;
            _outline.eraseRenderer = false;
            _hovered = true;
        }

        public virtual void ExitHover()
        {
            _popupText.GetComponent<Renderer>().enabled = false;
            _popupBackground.GetComponent<Renderer>().enabled = false;
            _outline.eraseRenderer = true;
            _hovered = false;
        }

        public void Update()
        {
            AnimPlayer.Play();
            base.Update();
        }
    }
}
