// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): GUI records the texts of
// Box, Label and Button during a frame's OnGUI, and Button returns true for the label the Host clicked.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScreenOrientation { Unknown = 0, Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get; private set; } = 800;
        public static int height { get; private set; } = 480;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static bool autorotateToPortrait { get; set; }
        public static int sleepTimeout { get; set; }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public sealed class GUISkin : Object { }

    public static class GUI
    {
        static string s_Click;

        // Host: the texts drawn by Box, Label and Button during the last frame's OnGUI.
        public static List<string> Texts { get; } = new List<string>();

        public static GUISkin skin { get; set; } = new GUISkin();
        public static Color color { get; set; } = Color.white;
        public static bool enabled { get; set; } = true;
        public static int depth { get; set; }

        // Host: in the next frame, GUI.Button with this label returns true (once).
        public static void ClickLabel(string label) { s_Click = label; }

        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void Box(Rect position, string text) { Texts.Add(text); }
        public static void Label(Rect position, string text) { Texts.Add(text); }

        public static bool Button(Rect position, string text)
        {
            Texts.Add(text);
            if (!enabled || text != s_Click)
            {
                return false;
            }
            s_Click = null;
            return true;
        }

        internal static void EndFrame() { s_Click = null; }

        internal static void Reset()
        {
            s_Click = null;
            Texts.Clear();
            skin = new GUISkin();
            color = Color.white;
            enabled = true;
        }
    }
}
