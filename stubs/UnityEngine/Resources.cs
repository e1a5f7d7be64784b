// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Resources.Load reads
// EngineLoop.ResourcesPath: .xml as TextAsset, .prefab placeholders as GameObject templates, sound
// placeholders as AudioClip, images as Texture; null where there is no file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; } = string.Empty;
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly string[] s_Extensions = { ".prefab", ".xml", ".wav", ".png" };

        /// <summary>
        /// Unlike Unity, which loads assets built from Resources folders, this stub tries files
        /// under EngineLoop.ResourcesPath in the order .prefab, .xml, .wav, .png and takes the
        /// first that exists, keeping the result per file path so repeat loads get the same object.
        /// </summary>
        public static Object Load(string path)
        {
            foreach (string ext in s_Extensions)
            {
                string file = Path.Combine(EngineLoop.ResourcesPath, path + ext);
                if (!File.Exists(file))
                {
                    continue;
                }
                if (!s_Cache.TryGetValue(file, out Object asset))
                {
                    s_Cache[file] = asset = LoadFile(file, ext, Path.GetFileName(path));
                }
                return asset;
            }
            return null;
        }

        static Object LoadFile(string file, string ext, string name)
        {
            string text = File.ReadAllText(file);
            switch (ext)
            {
                case ".prefab":
                    return LoadPrefab(text, name);
                case ".xml":
                    return new TextAsset { name = name, text = text };
                // Only the name is kept and no pixels are read, unlike a Unity texture.
                case ".png":
                    return new Texture { name = name };
                // The sound file holds only a length in seconds as text, where Unity would decode
                // real audio.
                default:
                    return new AudioClip(name, ParseFloat(text));
            }
        }

        // One line each: "component Type", "clip name seconds", "child A/B [Type ...]", "clip@A/B name seconds",
        // also "layer Name" and "layer@A/B Name"; '#' starts a comment.
        static GameObject LoadPrefab(string text, string name)
        {
            GameObject root = new GameObject(name, true);
            foreach (string raw in text.Split('\n'))
            {
                string[] words = raw.Split('#')[0].Split(new[] { ' ', '\t', '\r' }, StringSplitOptions.RemoveEmptyEntries);
                if (0 == words.Length)
                {
                    continue;
                }
                string[] head = words[0].Split('@');
                GameObject target = 1 < head.Length ? Child(root, head[1]) : root;
                switch (head[0])
                {
                    case "component":
                        AddComponents(target, words.Skip(1));
                        break;
                    case "child":
                        AddComponents(Child(root, words[1]), words.Skip(2));
                        break;
                    case "clip":
                        Animation anim = target.animation ?? target.AddComponent<Animation>();
                        anim.AddClip(new AnimationClip { name = words[1], length = ParseFloat(words[2]) }, words[1]);
                        break;
                    case "layer":
                        target.layer = LayerMask.NameToLayer(words[1]);
                        break;
                    default:
                        Debug.LogError("Resources: unknown prefab line '" + raw.Trim() + "' in " + name);
                        break;
                }
            }
            return root;
        }

        static float ParseFloat(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

        static GameObject Child(GameObject root, string path)
        {
            Transform at = root.transform;
            foreach (string part in path.Split('/'))
            {
                Transform next = at.Find(part);
                if (null == (object)next)
                {
                    next = new GameObject(part, true).transform;
                    next._Parent = at;
                    at._Children.Add(next);
                }
                at = next;
            }
            return at.gameObject;
        }

        static void AddComponents(GameObject target, IEnumerable<string> typeNames)
        {
            foreach (string typeName in typeNames)
            {
                Type type = FindComponentType(typeName);
                if (null == type)
                {
                    Debug.LogError("Resources: no component type " + typeName);
                }
                else
                {
                    target.AddComponent(type);
                }
            }
        }

        static Type FindComponentType(string name)
        {
            Type type = typeof(Object).Assembly.GetType("UnityEngine." + name);
            if (null != type)
            {
                return type;
            }
            foreach (System.Reflection.Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = asm.GetType(name);
                if (null != type && typeof(Component).IsAssignableFrom(type))
                {
                    return type;
                }
            }
            return null;
        }

        internal static void Clear() { s_Cache.Clear(); }
    }
}
