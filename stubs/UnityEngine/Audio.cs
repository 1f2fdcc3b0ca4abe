// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
// Audio keeps its settings and plays nothing.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public enum AudioRolloffMode { Linear }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; }
        public float pitch { get; set; }
        public float spatialBlend { get; set; }
        public float spread { get; set; }
        public float maxDistance { get; set; }
        public float dopplerLevel { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }

        public void Play() { }
    }
}
