// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): GameObject, Component,
// Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere = 0, Capsule = 1, Cylinder = 2, Cube = 3, Plane = 4, Quad = 5 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _Components = new List<Component>();
        internal bool _ActiveSelf = true;
        internal bool _Template;        // a prefab loaded by Resources: kept out of the scene
        internal bool _DontDestroy;
        Transform _Transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false) { }

        public GameObject(string name, params Type[] components) : this(name, false)
        {
            foreach (Type type in components)
            {
                AddComponent(type);
            }
        }

        internal GameObject(string name, bool template)
        {
            this.name = name;
            _Template = template;
            _Transform = (Transform)CreateComponent(typeof(Transform));
            if (!template)
            {
                EngineLoop.s_Objects.Add(this);
            }
        }

        public Transform transform { get { return _Transform; } }
        public GameObject gameObject { get { return this; } }
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public bool activeSelf { get { return _ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _Transform._Parent;
                return !_Template && !_Destroyed && _ActiveSelf && (null == (object)parent || parent.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            _ActiveSelf = value;
            AwakeTree();
        }

        // Awake for the components that have not had it, once their object is active (as Unity does).
        internal void AwakeTree()
        {
            if (!activeInHierarchy)
            {
                return;
            }
            foreach (Component comp in _Components.ToArray())
            {
                comp.Awaken();
            }
            foreach (Transform child in _Transform._Children.ToArray())
            {
                child.gameObject.AwakeTree();
            }
        }

        internal Component CreateComponent(Type type)
        {
            Component comp = (Component)Activator.CreateInstance(type, true);
            comp._GameObject = this;
            _Components.Add(comp);
            return comp;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
            {
                foreach (Type needed in new[] { req.m_Type0, req.m_Type1, req.m_Type2 })
                {
                    if (null != needed && null == (object)GetComponent(needed))
                    {
                        AddComponent(needed);
                    }
                }
            }
            Component comp = CreateComponent(componentType);
            if (activeInHierarchy)
            {
                comp.Awaken();
            }
            return comp;
        }

        public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component comp in _Components)
            {
                if (type.IsInstanceOfType(comp))
                {
                    return comp;
                }
            }
            return null;
        }

        public T[] GetComponents<T>() where T : Component
        {
            return _Components.FindAll(c => c is T).ConvertAll(c => (T)c).ToArray();
        }

        public Component[] GetComponents(Type type) { return _Components.FindAll(type.IsInstanceOfType).ToArray(); }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return 0 < all.Length ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            List<T> found = new List<T>();
            CollectInChildren(found, includeInactive);
            return found.ToArray();
        }

        void CollectInChildren<T>(List<T> found, bool includeInactive) where T : Component
        {
            if (!includeInactive && !_ActiveSelf)
            {
                return;
            }
            found.AddRange(GetComponents<T>());
            foreach (Transform child in _Transform._Children)
            {
                child.gameObject.CollectInChildren(found, includeInactive);
            }
        }

        public static GameObject Find(string name)
        {
            foreach (GameObject go in EngineLoop.s_Objects)
            {
                if (go.name == name && go.activeInHierarchy)
                {
                    return go;
                }
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            return EngineLoop.s_Objects.Find(go => go.tag == tag && go.activeInHierarchy);
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            if (PrimitiveType.Sphere == type)
            {
                go.AddComponent<SphereCollider>();
                return go;
            }
            BoxCollider box = go.AddComponent<BoxCollider>();
            if (PrimitiveType.Plane == type)
            {
                box.size = new Vector3(10f, 0f, 10f);
            }
            else if (PrimitiveType.Quad == type)
            {
                box.size = new Vector3(1f, 1f, 0f);
            }
            else if (PrimitiveType.Cube != type)
            {
                box.size = new Vector3(1f, 2f, 1f);
            }
            return go;
        }
    }

    public class Component : Object
    {
        internal GameObject _GameObject;
        internal bool _Awoken;
        internal bool _Started;

        public GameObject gameObject { get { return _GameObject; } }
        public Transform transform { get { return _GameObject.transform; } }
        public override string name { get { return _GameObject.name; } set { _GameObject.name = value; } }
        public string tag { get { return _GameObject.tag; } set { _GameObject.tag = value; } }

        public Renderer renderer { get { return _GameObject.renderer; } }
        public Collider collider { get { return _GameObject.collider; } }
        public Animation animation { get { return _GameObject.animation; } }
        public AudioSource audio { get { return _GameObject.audio; } }
        public Camera camera { get { return _GameObject.camera; } }
        public ParticleEmitter particleEmitter { get { return _GameObject.particleEmitter; } }

        public T GetComponent<T>() where T : Component { return _GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _GameObject.GetComponent(type); }
        public T[] GetComponents<T>() where T : Component { return _GameObject.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return _GameObject.GetComponents(type); }
        public T GetComponentInChildren<T>() where T : Component { return _GameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component
        {
            return _GameObject.GetComponentsInChildren<T>(includeInactive);
        }

        internal void Awaken()
        {
            if (!_Awoken && !_Destroyed)
            {
                _Awoken = true;
                if (this is MonoBehaviour mb)
                {
                    EngineLoop.Send(mb, "Awake");
                }
            }
        }

        // After Instantiate has copied the fields: engine parts that must not be shared with the original.
        internal virtual void OnCloned() { }
    }

    public class Behaviour : Component
    {
        bool _Enabled = true;
        public bool enabled { get { return _Enabled; } set { _Enabled = value; } }
    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _Coroutines = new List<Coroutine>();
        internal readonly List<KeyValuePair<string, float>> _Invokes = new List<KeyValuePair<string, float>>();

        // Runs the routine up to its first yield now; the frame loop resumes it after Update
        // (null: next frame; WaitForSeconds: scaled time; a Coroutine: when that one has finished).
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            Coroutine co = new Coroutine(routine);
            co.Advance();
            if (!co._Done)
            {
                _Coroutines.Add(co);
            }
            return co;
        }

        public void StopAllCoroutines()
        {
            _Coroutines.ForEach(co => co._Done = true);
            _Coroutines.Clear();
        }

        public void Invoke(string methodName, float time)
        {
            _Invokes.Add(new KeyValuePair<string, float>(methodName, Time.time + time));
        }

        public void CancelInvoke() { _Invokes.Clear(); }

        internal void RunCoroutines()
        {
            foreach (Coroutine co in _Coroutines.ToArray())
            {
                if (co.Ready)
                {
                    co.Advance();
                }
            }
            _Coroutines.RemoveAll(co => co._Done);
            foreach (KeyValuePair<string, float> call in _Invokes.ToArray())
            {
                if (call.Value <= Time.time && _Invokes.Remove(call))
                {
                    EngineLoop.Send(this, call.Key);
                }
            }
        }
    }
}
