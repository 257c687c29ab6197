// Stand-in for the Unity engine: AudioSource and AudioClip (nothing is heard; a source plays for
// its clip's length of game time, or on and on when looping).
namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    public class AudioSource : Behaviour
    {
        private bool _started;
        private float _startTime;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }

        public bool isPlaying => _started && clip != null && (loop || Time.time - _startTime < clip.length);

        public void Play()
        {
            _started = true;
            _startTime = Time.time;
        }
    }
}
