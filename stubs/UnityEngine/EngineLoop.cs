// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): the frame loop that the
// Unity player would run (Start, Update, LateUpdate, OnGUI, then Destroy and level loads at the end of the
// frame) and Time. Scripts' messages are found by name, as Unity does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static float timeScale { get; set; } = 1f;
        public static float realtimeSinceStartup { get; internal set; }
    }

    public sealed class WaitForSeconds
    {
        public WaitForSeconds(float seconds) { }
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<Object> s_PendingDestroy = new List<Object>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        // Host: builds a scene's objects; called with the scene name by LoadLevel, LoadLevelAdditive and LoadScene.
        public static Action<string> SceneBuilder { get; set; }

        // Host: the folder that Resources.Load reads.
        public static string ResourcesPath { get; } = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

        // Host: every live scene object.
        public static IEnumerable<GameObject> Objects { get { return s_Objects.ToArray(); } }

        // Host and tests: destroys every object (OnDestroy is called) and resets time, input, GUI and Application.
        public static void Reset()
        {
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (null == (object)go.transform._Parent)
                {
                    Object.DestroyNow(go);
                }
            }
            s_Objects.Clear();
            s_PendingDestroy.Clear();
            Camera.Clear();
            Resources.Clear();
            Input.Clear();
            GUI.Reset();
            Application.Reset();
            Debug.Errors.Clear();
            Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0f;
            Time.timeScale = 1f;
        }

        // Host: an immediate LoadLevel.
        public static void LoadScene(string name)
        {
            FlushDestroys();
            Load(name, false);
        }

        // Host: one frame of dt seconds (scaled by Time.timeScale for Time.time and Time.deltaTime).
        public static void Step(float dt = 1f / 30f)
        {
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;

            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    scripts.AddRange(go.GetComponents<MonoBehaviour>());
                }
            }
            foreach (MonoBehaviour mb in scripts)
            {
                if (!mb._Started && Live(mb))
                {
                    mb._Started = true;
                    Send(mb, "Start");
                }
            }
            Pass(scripts, "Update");
            Pass(scripts, "LateUpdate");
            GUI.Texts.Clear();
            Pass(scripts, "OnGUI");

            FlushDestroys();
            KeyValuePair<string, bool>[] loads = Application.s_PendingLoads.ToArray();
            Application.s_PendingLoads.Clear();
            foreach (KeyValuePair<string, bool> load in loads)
            {
                Load(load.Key, load.Value);
            }
            Input.Clear();
            GUI.EndFrame();
        }

        static bool Live(MonoBehaviour mb) { return !mb._Destroyed && mb.gameObject.activeInHierarchy; }

        static void Pass(List<MonoBehaviour> scripts, string message)
        {
            foreach (MonoBehaviour mb in scripts)
            {
                if (mb._Started && Live(mb))
                {
                    Send(mb, message);
                }
            }
        }

        static void FlushDestroys()
        {
            Object[] due = s_PendingDestroy.ToArray();
            s_PendingDestroy.Clear();
            foreach (Object obj in due)
            {
                Object.DestroyNow(obj);
            }
        }

        static void Load(string name, bool additive)
        {
            List<MonoBehaviour> survivors = new List<MonoBehaviour>();
            if (!additive)
            {
                foreach (GameObject go in s_Objects.ToArray())
                {
                    if (null == (object)go.transform._Parent && !go._DontDestroy)
                    {
                        Object.DestroyNow(go);
                    }
                }
                foreach (GameObject go in s_Objects)
                {
                    survivors.AddRange(go.GetComponents<MonoBehaviour>());
                }
                Application.SetLoadedLevel(name);
            }
            if (null == SceneBuilder)
            {
                Debug.LogError("EngineLoop: no SceneBuilder to build " + name);
            }
            else
            {
                SceneBuilder(name);
            }
            foreach (MonoBehaviour mb in survivors)
            {
                if (!mb._Destroyed && mb.gameObject.activeInHierarchy)
                {
                    Send(mb, "OnLevelWasLoaded", Application.loadedLevel);
                }
            }
        }

        // Calls a script's message if its class declares one (any visibility); an exception is logged and the
        // frame goes on, as in Unity.
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), message, args.Length);
            if (null == method)
            {
                return;
            }
            try
            {
                method.Invoke(mb, args);
            }
            catch (Exception e)
            {
                Debug.LogError(((e as TargetInvocationException)?.InnerException ?? e).ToString());
            }
        }

        static MethodInfo FindMethod(Type type, string message, int argCount)
        {
            string key = type.AssemblyQualifiedName + ":" + message;
            if (!s_Methods.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = type; null == found && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    found = Array.Find(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly),
                                       m => m.Name == message && m.GetParameters().Length == argCount);
                }
                s_Methods[key] = found;
            }
            return found;
        }
    }
}
