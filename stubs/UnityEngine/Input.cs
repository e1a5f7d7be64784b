// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Input holds the touches
// and keys that the Host sets for the next frame; they are cleared after that frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3 }

    public enum KeyCode { None = 0, Escape = 27 }

    public struct Touch
    {
        public int fingerId { set { } }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static Touch[] s_Touches = new Touch[0];
        static readonly HashSet<KeyCode> s_KeysUp = new HashSet<KeyCode>();

        public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
        public static int touchCount { get { return s_Touches.Length; } }

        public static bool GetKeyUp(KeyCode key) { return s_KeysUp.Contains(key); }

        public static void ResetInputAxes() { Clear(); }

        // Host: the touches of the next frame.
        public static void SetTouches(params Touch[] touches) { s_Touches = (Touch[])touches.Clone(); }

        // Host: GetKeyUp(key) is true during the next frame.
        public static void SetKeyUp(KeyCode key) { s_KeysUp.Add(key); }

        internal static void Clear()
        {
            s_Touches = new Touch[0];
            s_KeysUp.Clear();
        }
    }
}
