// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): GUI records the texts of
// Box, Label and Button during a frame's OnGUI, and Button returns true for the label the Host clicked.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ScreenOrientation { LandscapeLeft = 3 }

    public static class Screen
    {
        public static int width { get; } = 800;
        public static int height { get; } = 480;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
    }

    public sealed class GUISkin { }

    public static class GUI
    {
        static string s_Click;

        // Host: the texts drawn by Box, Label and Button during the last frame's OnGUI.
        public static List<string> Texts { get; } = new List<string>();

        public static GUISkin skin { set { } }

        // Host: in the next frame, GUI.Button with this label returns true (once).
        public static void ClickLabel(string label) { s_Click = label; }

        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void Box(Rect position, string text) { Texts.Add(text); }
        public static void Label(Rect position, string text) { Texts.Add(text); }

        public static bool Button(Rect position, string text)
        {
            Texts.Add(text);
            if (text != s_Click)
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
        }
    }
}
