// Stand-in for the Unity engine's audio: sources keep their settings and play state; no sound is
// made.
namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public float dopplerLevel = 1f;
        public AudioRolloffMode rolloffMode;
        public int priority = 128;
        public bool loop;
        public AudioClip clip;
        private bool _playing;
        private float _startTime;

        /// <summary>
        /// Playing from Play until Stop, or until the clip's length has passed when not looping.
        /// </summary>
        public bool isPlaying
        {
            get
            {
                return _playing && (loop || clip == null || Time.time - _startTime < clip.length);
            }
        }

        public void Play()
        {
            _playing = true;
            _startTime = Time.time;
        }

        public void Stop()
        {
            _playing = false;
        }
    }
}
