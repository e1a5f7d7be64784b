// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): GameObject, Component,
// and MonoBehaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum PrimitiveType { Plane = 4 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> _Components = new List<Component>();
        internal bool _Template;        // a prefab loaded by Resources: kept out of the scene
        internal bool _DontDestroy;
        Transform _Transform;

        public int layer;
        public string tag = "Untagged";

        public GameObject(string name) : this(name, false) { }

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
        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Collider collider { get { return GetComponent<Collider>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public AudioSource audio { get { return GetComponent<AudioSource>(); } }
        public Camera camera { get { return GetComponent<Camera>(); } }
        public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

        public bool activeInHierarchy
        {
            get
            {
                Transform parent = _Transform._Parent;
                // No own active flag exists in this stub: an object counts as inactive only when
                // it is a template, destroyed, or under such a parent, where Unity also honours
                // SetActive(false) on the object or an ancestor.
                return !_Template && !_Destroyed && (null == (object)parent || parent.gameObject.activeInHierarchy);
            }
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
                if (null == (object)GetComponent(req.m_Type0))
                {
                    AddComponent(req.m_Type0);
                }
            }
            Component comp = CreateComponent(componentType);
            if (activeInHierarchy)
            {
                // Only Awake is sent in this stub, while Unity would also send OnEnable to an
                // enabled behaviour added to an active object.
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

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            go.AddComponent<MeshRenderer>();
            // Unity gives a plane a MeshFilter, a MeshRenderer and a MeshCollider; this stub adds
            // a MeshRenderer and a flat BoxCollider instead.
            go.AddComponent<BoxCollider>().size = new Vector3(10f, 0f, 10f);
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

        public Renderer renderer { get { return _GameObject.renderer; } }
        public Collider collider { get { return _GameObject.collider; } }
        public Animation animation { get { return _GameObject.animation; } }
        public AudioSource audio { get { return _GameObject.audio; } }

        public T GetComponent<T>() where T : Component { return _GameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return _GameObject.GetComponent(type); }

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

    public class MonoBehaviour : Component { }
}
