// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Animation holds clips by
// name; a played clip counts as playing until it has run its length (time advances with Time.time * speed).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public sealed class AnimationState
    {
        float _Time, _Stamp, _Speed = 1f;
        internal bool _Playing;

        internal AnimationState(string name, AnimationClip clip)
        {
            this.name = name;
            this.clip = clip;
        }

        public string name { get; set; }
        public AnimationClip clip { get; private set; }
        public float length { get { return clip.length; } }

        public float time
        {
            get { return _Playing ? _Time + (Time.time - _Stamp) * _Speed : _Time; }
            set { _Time = value; _Stamp = Time.time; }
        }

        public float speed
        {
            get { return _Speed; }
            set { time = time; _Speed = value; }
        }

        internal bool Running { get { return _Playing && time < length; } }

        internal void Run(bool playing)
        {
            time = 0f;
            _Playing = playing;
        }
    }

    public sealed class Animation : Behaviour, IEnumerable
    {
        List<AnimationState> _States = new List<AnimationState>();

        public AnimationClip clip { get; set; }
        public bool playAutomatically { get; set; } = true;

        public AnimationState this[string name] { get { return _States.Find(s => s.name == name); } }
        public int GetClipCount() { return _States.Count; }
        public AnimationClip GetClip(string name) { return this[name]?.clip; }
        public IEnumerator GetEnumerator() { return _States.ToArray().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            _States.RemoveAll(s => s.name == newName);
            _States.Add(new AnimationState(newName, clip));
        }

        public bool isPlaying { get { return _States.Exists(s => s.Running); } }
        public bool IsPlaying(string name) { AnimationState s = this[name]; return null != s && s.Running; }

        public bool Play() { return null != (object)clip && Play(clip.name); }

        // As in Unity, a clip that is already playing goes on without rewinding; the others stop.
        public bool Play(string animation)
        {
            AnimationState target = this[animation];
            if (null == target)
            {
                return false;
            }
            foreach (AnimationState s in _States)
            {
                if (s != target)
                {
                    s.Run(false);
                }
            }
            if (!target.Running)
            {
                target.Run(true);
            }
            return true;
        }

        public void CrossFade(string animation) { Play(animation); }
        public void CrossFade(string animation, float fadeLength) { Play(animation); }
        public void Stop() { _States.ForEach(s => s.Run(false)); }
        public void Stop(string name) { this[name]?.Run(false); }

        internal override void OnCloned()
        {
            _States = _States.ConvertAll(s => new AnimationState(s.name, s.clip) { speed = s.speed });
        }
    }
}
