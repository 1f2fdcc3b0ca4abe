// Stand-in for the Unity engine: no rendering, no sound output, input from the host.
// Audio keeps its settings and plays nothing.
namespace UnityEngine
{
    public class AudioClip : Object { }

    public enum AudioRolloffMode { Logarithmic, Linear, Custom }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1;
        public float pitch { get; set; } = 1;
        public float spatialBlend { get; set; }
        public float spread { get; set; }
        public float maxDistance { get; set; } = 500;
        public float dopplerLevel { get; set; } = 1;
        public AudioRolloffMode rolloffMode { get; set; }

        public void Play() { }
    }
}
