// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn or heard): an AudioSource
// "plays" for its clip's length in real time (Time.realtimeSinceStartup).
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; }
    }

    public sealed class AudioSource : Component
    {
        bool _Playing;
        float _PlayEnd;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { set { } }
        public float volume { set { } }

        public bool isPlaying { get { return _Playing && (loop || Time.realtimeSinceStartup < _PlayEnd); } }

        public void Play()
        {
            _Playing = null != (object)clip;
            _PlayEnd = Time.realtimeSinceStartup + (_Playing ? clip.length : 0f);
        }

        public void Stop() { _Playing = false; }

        internal override void OnCloned() { Stop(); }
    }
}
