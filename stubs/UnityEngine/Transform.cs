// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Transform, the parent and
// children of an object with its local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public sealed class Transform : Component, IEnumerable
    {
        internal Vector3 _LocalPosition = Vector3.zero;
        internal Quaternion _LocalRotation = Quaternion.identity;
        internal Vector3 _LocalScale = Vector3.one;
        internal Transform _Parent;
        internal readonly List<Transform> _Children = new List<Transform>();

        Transform() { }

        public Vector3 localPosition { get { return _LocalPosition; } set { _LocalPosition = value; } }
        public Quaternion localRotation { get { return _LocalRotation; } set { _LocalRotation = value; } }
        public Vector3 localScale { get { return _LocalScale; } set { _LocalScale = value; } }
        public Vector3 localEulerAngles { get { return _LocalRotation.eulerAngles; } set { _LocalRotation = Quaternion.Euler(value); } }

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

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

        // Ignores the skew that a rotated parent with a non-uniform scale would give.
        public Vector3 lossyScale
        {
            get { return null == (object)_Parent ? _LocalScale : Vector3.Scale(_Parent.lossyScale, _LocalScale); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        // Setting the parent keeps the world position, rotation and scale, as Unity's parent setter does.
        public Transform parent { get { return _Parent; } set { SetParent(value, true); } }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (null != (object)_Parent)
            {
                _Parent._Children.Remove(this);
            }
            _Parent = newParent;
            if (null != (object)newParent)
            {
                newParent._Children.Add(this);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = null == (object)newParent ? Vector3.one : newParent.lossyScale;
                _LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            gameObject.AwakeTree();
        }

        static float Div(float a, float b) { return 0f == b ? 0f : a / b; }

        public Transform root { get { return null == (object)_Parent ? this : _Parent.root; } }
        public int childCount { get { return _Children.Count; } }
        public Transform GetChild(int index) { return _Children[index]; }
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

        public bool IsChildOf(Transform other)
        {
            return this == other || (null != (object)_Parent && _Parent.IsChildOf(other));
        }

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

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 translation, Space relativeTo = Space.Self)
        {
            position += Space.Self == relativeTo ? rotation * translation : translation;
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (Space.Self == relativeTo)
            {
                _LocalRotation = _LocalRotation * q;
            }
            else
            {
                rotation = q * rotation;
            }
        }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            rotation = Space.Self == relativeTo ? rotation * q : q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
        public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 1e-12f)
            {
                rotation = Quaternion.LookRotation(dir, worldUp);
            }
        }
    }
}
