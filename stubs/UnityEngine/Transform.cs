// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Transform, the parent and
// children of an object with its local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component
    {
        internal Vector3 _LocalPosition = Vector3.zero;
        internal Quaternion _LocalRotation = Quaternion.identity;
        internal Vector3 _LocalScale = Vector3.one;
        internal Transform _Parent;
        internal readonly List<Transform> _Children = new List<Transform>();

        Transform() { }

        public Vector3 localPosition { get { return _LocalPosition; } set { _LocalPosition = value; } }
        public Vector3 localScale { get { return _LocalScale; } set { _LocalScale = value; } }

        public Vector3 position
        {
            get { return null == (object)_Parent ? _LocalPosition : _Parent.TransformPoint(_LocalPosition); }
            set { _LocalPosition = null == (object)_Parent ? value : _Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return null == (object)_Parent ? _LocalRotation : _Parent.rotation * _LocalRotation; }
            set { _LocalRotation = null == (object)_Parent ? value : Quaternion.Inverse(_Parent.rotation) * value; }
        }

        // Ignores the skew that a rotated parent with a non-uniform scale would give.
        public Vector3 lossyScale
        {
            get { return null == (object)_Parent ? _LocalScale : Vector3.Scale(_Parent.lossyScale, _LocalScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }

        // Setting the parent keeps the world position, rotation and scale, as Unity's parent setter does.
        public Transform parent
        {
            get { return _Parent; }
            set
            {
                Vector3 pos = position, scale = lossyScale;
                Quaternion rot = rotation;
                if (null != (object)_Parent)
                {
                    _Parent._Children.Remove(this);
                }
                _Parent = value;
                if (null != (object)value)
                {
                    value._Children.Add(this);
                }
                position = pos;
                rotation = rot;
                Vector3 ps = null == (object)value ? Vector3.one : value.lossyScale;
                _LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
                gameObject.AwakeTree();
            }
        }

        static float Div(float a, float b) { return 0f == b ? 0f : a / b; }

        public int childCount { get { return _Children.Count; } }
        /// <summary>
        /// This iterates over a copy, so reparenting children inside a foreach skips none. Unity's
        /// enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return _Children.ToArray().GetEnumerator(); }

        // A direct child by name, or a path of names "A/B".
        public Transform Find(string name)
        {
            Transform found = this;
            foreach (string part in name.Split('/'))
            {
                found = found._Children.Find(c => c.name == part);
                if (null == (object)found)
                {
                    return null;
                }
            }
            return found;
        }

        public Transform FindChild(string name) { return Find(name); }

        public Vector3 TransformPoint(Vector3 p)
        {
            p = _LocalRotation * Vector3.Scale(_LocalScale, p) + _LocalPosition;
            return null == (object)_Parent ? p : _Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (null != (object)_Parent)
            {
                p = _Parent.InverseTransformPoint(p);
            }
            p = Quaternion.Inverse(_LocalRotation) * (p - _LocalPosition);
            return new Vector3(Div(p.x, _LocalScale.x), Div(p.y, _LocalScale.y), Div(p.z, _LocalScale.z));
        }

        public void LookAt(Transform target)
        {
            Vector3 dir = target.position - position;
            if (dir.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(dir, Vector3.up);
            }
        }
    }
}
