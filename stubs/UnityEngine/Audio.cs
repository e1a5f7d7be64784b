// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn or heard): an AudioSource
// "plays" for its clip's length in real time (Time.realtimeSinceStartup).
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public sealed class AudioSource : Behaviour
    {
        bool _Playing;
        float _PlayEnd, _OneShotEnd;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool mute { get; set; }

        public bool isPlaying
        {
            get
            {
                float now = Time.realtimeSinceStartup;
                return (_Playing && (loop || now < _PlayEnd)) || now < _OneShotEnd;
            }
        }

        public void Play()
        {
            _Playing = null != (object)clip;
            _PlayEnd = Time.realtimeSinceStartup + (_Playing ? clip.length : 0f);
        }

        public void Stop()
        {
            _Playing = false;
            _OneShotEnd = 0f;
        }

        public void PlayOneShot(AudioClip clip, float volumeScale = 1f)
        {
            if (null != (object)clip)
            {
                _OneShotEnd = Math.Max(_OneShotEnd, Time.realtimeSinceStartup + clip.length);
            }
        }

        internal override void OnCloned() { Stop(); }
    }
}
