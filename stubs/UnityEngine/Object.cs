// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): UnityEngine.Object,
// Instantiate (a hierarchy clone whose inner references point at the clone), Destroy at the end of the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int s_NextID;
        int _InstanceID = ++s_NextID;
        internal bool _Destroyed;

        public virtual string name { get; set; } = string.Empty;

        static bool IsNull(Object o) { return (object)o == null || o._Destroyed; }

        // A destroyed object compares equal to null and is false, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public override bool Equals(object other) { return (other == null || other is Object) && this == (other as Object); }
        public override int GetHashCode() { return _InstanceID; }

        public static Object Instantiate(Object original) { return Clone(original, false, Vector3.zero, Quaternion.identity); }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, true, position, rotation);
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            GameObject go = obj as GameObject ?? (obj as Component)?._GameObject;
            if (null != (object)go && go._Template)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss: " + obj.name);
                return;
            }
            EngineLoop.s_PendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (null != (object)go)
            {
                go._DontDestroy = true;
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                Transform parent = go.transform._Parent;
                if (null != (object)parent)
                {
                    parent._Children.Remove(go.transform);
                }
                DestroyTree(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component comp)
            {
                comp._GameObject._Components.Remove(comp);
                DestroyComponent(comp);
            }
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Transform child in go.transform._Children.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component comp in go._Components.ToArray())
            {
                DestroyComponent(comp);
            }
            go._Destroyed = true;
            EngineLoop.s_Objects.Remove(go);
        }

        static void DestroyComponent(Component comp)
        {
            if (comp is MonoBehaviour mb && comp._Awoken)
            {
                EngineLoop.Send(mb, "OnDestroy");
            }
            comp._Destroyed = true;
        }

        static Object Clone(Object original, bool placed, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            // Only a GameObject can be cloned in this stub: passing a Component fails this cast,
            // whereas Unity copies the component's whole object and returns the copied component.
            GameObject src = (GameObject)original;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(src, map);
            root.name = src.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map)
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, (Component)pair.Value, map);
                    ((Component)pair.Value).OnCloned();
                }
            }
            root.transform.position = placed ? position : src.transform.position;
            root.transform.rotation = placed ? rotation : src.transform.rotation;
            root.transform.localScale = src.transform.localScale;
            root.AwakeTree();
            return root;
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name);
            go.layer = src.layer;
            go.tag = src.tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform._LocalPosition = src.transform._LocalPosition;
            go.transform._LocalRotation = src.transform._LocalRotation;
            go.transform._LocalScale = src.transform._LocalScale;
            foreach (Component comp in src._Components)
            {
                if (!(comp is Transform))
                {
                    map[comp] = go.CreateComponent(comp.GetType());
                }
            }
            foreach (Transform child in src.transform._Children)
            {
                GameObject copy = CloneTree(child.gameObject, map);
                copy.transform._Parent = go.transform;
                go.transform._Children.Add(copy.transform);
            }
            return go;
        }

        // Every instance field below the engine's own bookkeeping, shallow, with references into the cloned
        // hierarchy pointed at the clone's parts (also inside arrays and List<T>, which get their own copy).
        // Dictionaries are not serialized by Unity: the clone keeps the one its constructor made.
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(Component))
                {
                    continue;
                }
                // Unlike Unity, which copies only serialized fields and leaves private fields
                // without SerializeField, and any NonSerialized field, at their defaults, this
                // stub copies private fields too.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!typeof(IDictionary).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, Remap(f.GetValue(from), map));
                    }
                }
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object obj)
            {
                return map.TryGetValue(obj, out object mapped) ? mapped : obj;
            }
            if (value is Array array && 1 == array.Rank)
            {
                Array copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; ++i)
                {
                    copy.SetValue(Remap(copy.GetValue(i), map), i);
                }
                return copy;
            }
            Type type = value?.GetType();
            if (null != type && type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            // Any other reference, such as an instance of a plain serializable class, is shared
            // with the original here, whereas Unity gives the clone its own copy.
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
    }
}
