using Assets.Scripts.Units;
using UnityEngine;

namespace Assets.Scripts.Objects
{
    /// <summary>
    /// Lever that plays a sound when it is used
    /// </summary>
    public class TorchLever : Interactive
    {
        public void Awake()
        {
            base.Awake();
            audioSource.clip = Resources.Load<AudioClip>("Sound/environment/lever");
        }

        public override void Interact(Unit unit)
        {
            // Open runs before Interacted, so its check still sees the state from before this use.
            Open();
            Interacted(unit);
        }

        private void Open()
        {
            // The sound plays only while no interaction has been recorded.
            if (!_interacted)
            {
                // Play open sound
                audioSource.Play();
            }
        }
    }
}
