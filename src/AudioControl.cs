using UnityEngine;

namespace Assets.Scripts
{
    /// <summary>
    /// Sits on the camera and plays the sound that ends a level.
    /// </summary>
    public class AudioControl : MonoBehaviour
    {
        private AudioSource _audioSource;

        public void Awake()
        {
            _audioSource = gameObject.AddComponent<AudioSource>();
        }

        public void Victory()
        {
            Play("Sound/UI/victory");
        }

        public void Defeat()
        {
            Play("Sound/UI/defeat");
        }

        private void Play(string path)
        {
            _audioSource.clip = Resources.Load<AudioClip>(path);
            _audioSource.Play();
        }
    }
}
