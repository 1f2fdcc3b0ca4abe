/*
 * Gives a decoration a use-once-or-repeatable interaction cycle. Awake adds a 3D audio source, an
 * animation player and an outline that starts hidden. Hovering shows the outline only while
 * CanBeInteracted allows it. Interact runs Interacted, which sets the used flag, calls every
 * InteractDelegate subscriber and then drops the hover highlight. BeforeInteracted is a separate
 * hook that overriding subclasses call first, so its subscribers see the object before it acts.
 */
using Assets.Scripts.Animations;
using Assets.Scripts.Backpack;
using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    public class Interactive : Decoration
    {
        public delegate void BeforeInteractDelegate(Interactive interactive, Unit unit);

        public delegate void InteractDelegate(Interactive interactive, Unit unit);

        /// <summary>
        /// Set by Interacted and never cleared in this class; together with _repeatable it decides
        /// CanBeInteracted.
        /// </summary>
        public bool _interacted;
        protected BeforeInteractDelegate BeforeInteractDelegates;
        protected bool _hovered;
        public bool _repeatable;
        protected Outline _outline;
        protected AudioSource audioSource;

        protected InteractDelegate InteractDelegates;

        public void Awake()
        {
            base.Awake();
            _initAudio();
            _initAnimationPlayer();
            // The outline starts erased, so the object is only highlighted while hovered.
            _outline = gameObject.AddComponent<Outline>();
            _outline.eraseRenderer = true;
        }

        public void BeforeInteracted(Unit unit)
        {
            if (BeforeInteractDelegates != null)
                BeforeInteractDelegates(this, unit);
        }

        public void Interacted(Unit unit)
        {
            _interacted = true;
            if (InteractDelegates != null)
                InteractDelegates(this, unit);
            // Ending the hover here hides the outline right after use, without waiting for the
            // pointer to leave.
            ExitHover();
        }

        public void AddInteractDelegate(InteractDelegate subscriber)
        {
            InteractDelegates += subscriber;
        }

        public void RemoveInteractDelegate(InteractDelegate subscriber)
        {
            InteractDelegates -= subscriber;
        }

        public void AddBeforeInteractDelegate(BeforeInteractDelegate subscriber)
        {
            BeforeInteractDelegates += subscriber;
        }

        public void RemoveBeforeInteractDelegate(BeforeInteractDelegate subscriber)
        {
            BeforeInteractDelegates -= subscriber;
        }

        private void _initAnimationPlayer()
        {
            AnimPlayer = new AnimationPlayer(gameObject);
        }

        private void _initAudio()
        {
            audioSource = gameObject.AddComponent<AudioSource>();
            // Fully 3D sound that fades linearly to silence at 25 units, with no Doppler pitch
            // shift.
            audioSource.spatialBlend = 1f;
            audioSource.spread = 180f;
            audioSource.maxDistance = 25f;
            audioSource.rolloffMode = AudioRolloffMode.Linear;
            audioSource.dopplerLevel = 0;
        }

        /// <summary>
        /// The default use only records the interaction; subclasses override this to act first and
        /// then call Interacted.
        /// </summary>
        public virtual void Interact(Unit unit)
        {
            Interacted(unit);
        }

        public bool CanBeInteracted()
        {
            // Repeatable objects stay usable after any number of uses; others only until the first
            // Interacted call.
            if (_repeatable)
                return true;
            return !_interacted;
        }

        public void Update()
        {
            base.Update();
        }

        public virtual void EnterHover()
        {
            // A used, non-repeatable object gets no highlight, so it no longer looks usable.
            if (CanBeInteracted())
            {
                _outline.eraseRenderer = false;
                _hovered = true;
            }
        }

        public virtual void ExitHover()
        {
            _outline.eraseRenderer = true;
            _hovered = false;
        }
    }
}
