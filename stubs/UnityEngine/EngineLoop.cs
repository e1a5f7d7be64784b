// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): the frame loop that the
// Unity player would run (Start, Update, coroutines, LateUpdate, OnGUI, then Destroy and level loads at the end
// of the frame), Time, and coroutines. Scripts' messages are found by name, as Unity does.
using System;
using System.Collections;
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
        public static int frameCount { get; internal set; }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _Seconds;
        public WaitForSeconds(float seconds) { _Seconds = seconds; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly IEnumerator _Routine;
        float _WaitUntil;
        Coroutine _WaitFor;
        int _Frame;
        internal bool _Done;

        internal Coroutine(IEnumerator routine) { _Routine = routine; }

        // Resumed at most once a frame, after its wait is over.
        internal bool Ready
        {
            get { return !_Done && _Frame < Time.frameCount && Time.time >= _WaitUntil && (null == _WaitFor || _WaitFor._Done); }
        }

        internal void Advance()
        {
            _Frame = Time.frameCount;
            _WaitFor = null;
            try
            {
                if (!_Routine.MoveNext())
                {
                    _Done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                _Done = true;
                Debug.LogError(e.ToString());
                return;
            }
            if (_Routine.Current is WaitForSeconds wait)
            {
                _WaitUntil = Time.time + wait._Seconds;
            }
            _WaitFor = _Routine.Current as Coroutine;
        }
    }

    public static class EngineLoop
    {
        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<KeyValuePair<Object, float>> s_PendingDestroy = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        // Host: builds a scene's objects; called with the scene name by LoadLevel, LoadLevelAdditive and LoadScene.
        public static Action<string> SceneBuilder { get; set; }

        // Host: the folder that Resources.Load reads.
        public static string ResourcesPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Assets", "Resources");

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
            Time.frameCount = 0;
            Screen.SetResolution(800, 480, true);
            Screen.orientation = ScreenOrientation.LandscapeLeft;
        }

        // Host: an immediate LoadLevel.
        public static void LoadScene(string name)
        {
            FlushDestroys(true);
            Load(name, false);
        }

        // Host: one frame of dt seconds (scaled by Time.timeScale for Time.time and Time.deltaTime).
        public static void Step(float dt = 1f / 30f)
        {
            Time.frameCount++;
            Time.deltaTime = dt * Time.timeScale;
            Time.time += Time.deltaTime;
            Time.realtimeSinceStartup += dt;

            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            foreach (GameObject go in s_Objects.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    foreach (Component comp in go._Components.ToArray())
                    {
                        if (comp is MonoBehaviour mb)
                        {
                            scripts.Add(mb);
                        }
                    }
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
            foreach (MonoBehaviour mb in scripts)
            {
                if (!mb._Destroyed && mb.gameObject.activeInHierarchy)
                {
                    mb.RunCoroutines();
                }
            }
            Pass(scripts, "LateUpdate");
            GUI.Texts.Clear();
            Pass(scripts, "OnGUI");

            FlushDestroys(false);
            KeyValuePair<string, bool>[] loads = Application.s_PendingLoads.ToArray();
            Application.s_PendingLoads.Clear();
            foreach (KeyValuePair<string, bool> load in loads)
            {
                Load(load.Key, load.Value);
            }
            Input.Clear();
            GUI.EndFrame();
        }

        static bool Live(MonoBehaviour mb) { return !mb._Destroyed && mb.enabled && mb.gameObject.activeInHierarchy; }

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

        static void FlushDestroys(bool all)
        {
            KeyValuePair<Object, float>[] due = s_PendingDestroy.FindAll(p => all || p.Value <= Time.time).ToArray();
            s_PendingDestroy.RemoveAll(p => all || p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due)
            {
                Object.DestroyNow(p.Key);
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
        // frame goes on, as in Unity. A Start that returns IEnumerator runs as a coroutine.
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = FindMethod(mb.GetType(), message, args.Length);
            if (null == method)
            {
                return;
            }
            try
            {
                object result = method.Invoke(mb, args);
                if (result is IEnumerator routine)
                {
                    mb.StartCoroutine(routine);
                }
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
