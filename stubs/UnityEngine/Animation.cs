// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Animation holds clips by
// name; a played clip counts as playing until it has run its length (time advances with Time.time * speed).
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

        public string name { get; }
        public AnimationClip clip { get; }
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

    public sealed class Animation : Component
    {
        List<AnimationState> _States = new List<AnimationState>();

        public bool playAutomatically { set { } }

        public AnimationState this[string name] { get { return _States.Find(s => s.name == name); } }
        public int GetClipCount() { return _States.Count; }
        public AnimationClip GetClip(string name) { return this[name]?.clip; }

        public void AddClip(AnimationClip clip, string newName)
        {
            _States.RemoveAll(s => s.name == newName);
            _States.Add(new AnimationState(newName, clip));
        }

        public bool IsPlaying(string name) { AnimationState s = this[name]; return null != s && s.Running; }

        // As in Unity, a clip that is already playing goes on without rewinding; the others stop.
        public void CrossFade(string animation)
        {
            AnimationState target = this[animation];
            if (null == target)
            {
                return;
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
        }

        public void Stop() { _States.ForEach(s => s.Run(false)); }

        internal override void OnCloned()
        {
            _States = _States.ConvertAll(s => new AnimationState(s.name, s.clip) { speed = s.speed });
        }
    }
}
