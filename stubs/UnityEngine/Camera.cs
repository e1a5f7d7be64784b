// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Camera, with the screen
// and world mappings of perspective and orthographic cameras (screen origin bottom-left, in pixels).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Component
    {
        static readonly List<Camera> s_All = new List<Camera>();

        Camera() { s_All.Add(this); }

        public float fieldOfView { get; set; } = 60f;     // vertical, degrees
        public float fov { set { fieldOfView = value; } }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;  // half the height, world units
        public float nearClipPlane { get; } = 0.3f;
        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // The cameras of active scene objects, in creation order.
        public static Camera[] allCameras
        {
            get
            {
                s_All.RemoveAll(c => c._Destroyed);
                return s_All.FindAll(c => c.gameObject.activeInHierarchy).ToArray();
            }
        }

        public static Camera main { get { return Array.Find(allCameras, c => "MainCamera" == c.gameObject.tag); } }
        public static Camera mainCamera { get { return main; } }
        internal static void Clear() { s_All.Clear(); }

        // The camera-space point (looking along +z) that a screen point has at that depth.
        Vector3 LocalFromScreen(Vector3 screen, float depth)
        {
            float halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            float nx = (screen.x / Screen.width * 2f - 1f) * halfH * aspect, ny = (screen.y / Screen.height * 2f - 1f) * halfH;
            return orthographic ? new Vector3(nx, ny, depth) : new Vector3(nx * depth, ny * depth, depth);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Quaternion rot = transform.rotation;
            Vector3 dir = LocalFromScreen(position, 1f) - LocalFromScreen(position, 0f);
            return new Ray(transform.position + rot * LocalFromScreen(position, nearClipPlane), rot * dir);
        }

        // z is the depth along the camera's forward.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 l = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
            float div = orthographic ? 1f : l.z;
            return new Vector3((l.x / (div * halfH * aspect) + 1f) * 0.5f * Screen.width,
                               (l.y / (div * halfH) + 1f) * 0.5f * Screen.height, l.z);
        }
    }
}
