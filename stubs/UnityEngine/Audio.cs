// Stand-in for Unity's audio: a clip has a name and a length; a source plays from Play until
// length / pitch has passed (on unscaled time), or until Stop when it loops, and can be paused.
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
        public float length { get; private set; }

        /// <summary>
        /// A blank clip of lengthSamples / frequency seconds.
        /// </summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip {name = name, length = (float) lengthSamples / frequency};
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float pitch = 1;
        public float volume = 1;
        public float maxDistance = 500;
        public float spatialBlend;
        public AudioRolloffMode rolloffMode;
        private bool _playing;
        private bool _paused;
        private float _endsAt;
        private float _left;

        public bool isPlaying => _playing && !_paused && (loop || Engine.UnscaledTime < _endsAt);

        public void Play()
        {
            _playing = true;
            _paused = false;
            _endsAt = Engine.UnscaledTime + (clip ? clip.length : 0) / pitch;
        }

        public void Stop()
        {
            _playing = false;
            _paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            _paused = true;
            _left = _endsAt - Engine.UnscaledTime;
        }

        public void UnPause()
        {
            if (!_paused) return;
            _paused = false;
            _endsAt = Engine.UnscaledTime + _left;
        }
    }
}
