// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Application (level loads
// at the end of the frame; Quit and OpenURL only recorded for the Host) and Debug (writes to standard error).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        internal static readonly List<KeyValuePair<string, bool>> s_PendingLoads = new List<KeyValuePair<string, bool>>();
        static readonly List<string> s_LevelNames = new List<string>();
        static string s_PersistentDataPath;

        // Host: set by Quit() and OpenURL().
        public static bool QuitRequested { get; private set; }
        public static string OpenedURL { get; private set; }

        public static string loadedLevelName { get; private set; }
        public static int loadedLevel { get { return s_LevelNames.IndexOf(loadedLevelName); } }

        // Host: settable; by default a folder under the system's temp folder.
        public static string persistentDataPath
        {
            get
            {
                if (null == s_PersistentDataPath)
                {
                    s_PersistentDataPath = Path.Combine(Path.GetTempPath(), "UnityEngineStub");
                    Directory.CreateDirectory(s_PersistentDataPath);
                }
                return s_PersistentDataPath;
            }
            set { s_PersistentDataPath = value; }
        }

        public static void LoadLevel(string name) { s_PendingLoads.Add(new KeyValuePair<string, bool>(name, false)); }
        public static void LoadLevelAdditive(string name) { s_PendingLoads.Add(new KeyValuePair<string, bool>(name, true)); }
        public static void Quit() { QuitRequested = true; }
        public static void OpenURL(string url) { OpenedURL = url; }

        internal static void SetLoadedLevel(string name)
        {
            if (!s_LevelNames.Contains(name))
            {
                s_LevelNames.Add(name);
            }
            loadedLevelName = name;
        }

        internal static void Reset()
        {
            s_PendingLoads.Clear();
            s_LevelNames.Clear();
            loadedLevelName = null;
            QuitRequested = false;
            OpenedURL = null;
        }
    }

    public static class Debug
    {
        // Host and tests: every LogError message since the last EngineLoop.Reset.
        public static List<string> Errors { get; } = new List<string>();

        public static void LogError(object message)
        {
            Console.Error.WriteLine("Error: " + message);
            Errors.Add(Convert.ToString(message));
        }
    }
}
