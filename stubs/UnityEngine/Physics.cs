// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): layers, colliders as boxes,
// ray casts against those boxes, and CharacterController.Move without collision.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        static readonly string[] s_Names = new string[32];

        static LayerMask()
        {
            // The layer names are fixed in this stub, where Unity reads them from the project's
            // settings; a name not listed gives -1, as in Unity.
            s_Names[8] = "UI";
            s_Names[9] = "Ground";
            s_Names[10] = "Tower";
            s_Names[11] = "Monster";
            s_Names[12] = "Object";
            s_Names[13] = "Player";
        }

        int _Mask;

        public int value { get { return _Mask; } }

        public static implicit operator int(LayerMask mask) { return mask._Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { _Mask = intVal }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(s_Names, layerName); }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return null == (object)collider ? null : collider.transform; } }
    }

    // A collider is a box: its object's world position plus the turned and scaled center, turned with the object.
    public class Collider : Component
    {
        internal virtual Vector3 LocalCenter { get { return Vector3.zero; } }
        internal virtual Vector3 LocalSize { get { return Vector3.one; } }

        public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = default(RaycastHit);
            Quaternion inv = Quaternion.Inverse(transform.rotation);
            Vector3 half = Vector3.Scale(transform.lossyScale, LocalSize) * 0.5f;
            Vector3 o = inv * (ray.origin - transform.TransformPoint(LocalCenter)), d = inv * ray.direction;
            float tmin = float.NegativeInfinity, tmax = float.PositiveInfinity;
            for (int i = 0; i < 3; ++i)
            {
                float h = Math.Abs(half[i]);
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < -h || o[i] > h)
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-h - o[i]) / d[i], t2 = (h - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
            }
            // As in Unity, a ray that starts inside the box does not hit it.
            if (tmin > tmax || tmin < 0f || tmin > distance)
            {
                return false;
            }
            hitInfo = new RaycastHit { point = ray.GetPoint(tmin), distance = tmin, collider = this };
            return true;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 LocalCenter { get { return center; } }
        internal override Vector3 LocalSize { get { return size; } }
    }

    public enum CollisionFlags { None = 0 }

    public class CharacterController : Collider
    {
        public Vector3 velocity { get; private set; }
        /// <summary>
        /// The controller is a 1 by 2 by 1 box in this stub, not Unity's capsule with its own
        /// height and radius.
        /// </summary>
        internal override Vector3 LocalSize { get { return new Vector3(1f, 2f, 1f); } }

        public CollisionFlags Move(Vector3 motion)
        {
            transform.position += motion;
            velocity = Time.deltaTime > 0f ? motion / Time.deltaTime : Vector3.zero;
            return CollisionFlags.None;
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        public static bool Raycast(Vector3 origin, Vector3 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out RaycastHit hit, distance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask);
        }

        public static bool Raycast(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray, out RaycastHit hit, distance, layerMask);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
            hitInfo = 0 < hits.Length ? hits[0] : default(RaycastHit);
            return 0 < hits.Length;
        }

        // Every collider of the active scene objects on the mask's layers, nearest first.
        public static RaycastHit[] RaycastAll(Ray ray, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (GameObject go in EngineLoop.s_Objects)
            {
                if (0 == (layerMask & (1 << go.layer)) || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component comp in go._Components)
                {
                    if (comp is Collider col && !col._Destroyed && col.Raycast(ray, out RaycastHit hit, distance))
                    {
                        hits.Add(hit);
                    }
                }
            }
            // Unity gives RaycastAll hits in no set order; this stub sorts them by distance.
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }
    }
}
