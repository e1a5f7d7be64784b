// The scenes' objects, built as the game's scripts look them up (GameObject.Find names, and the public fields
// that a Unity scene would have filled in, as children named after the field). One file a scene.
using System;
using UnityEngine;

public static partial class Scenes
{
    public static void Build(string name)
    {
        switch (name)
        {
            case "Scene_Main": BuildMain(); break;
            case "Scene_StageSelect": BuildStageSelect(); break;
            case "Scene_GamePlay": BuildGamePlay(); break;
            case "Scene_Tutorial": BuildTutorial(); break;
            default:
                if (name.StartsWith("Scene_Stage"))
                {
                    BuildStageMap(name);
                    break;
                }
                Debug.LogError("Host: no builder for scene " + name);
                break;
        }
    }

    public static GameObject Obj(string name, Transform parent, params Type[] components)
    {
        GameObject obj = new GameObject(name);
        if (null != parent)
        {
            obj.transform.parent = parent;
        }
        foreach (Type type in components)
        {
            obj.AddComponent(type);
        }
        return obj;
    }

    // The orthographic "2D Camera": one world unit a pixel, the screen's centre at (0, 0).
    public static Camera Camera2D()
    {
        GameObject obj = Obj("2D Camera", null, typeof(Camera));
        obj.transform.position = new Vector3(0f, 0f, -100f);
        Camera cam = obj.camera;
        cam.orthographic = true;
        cam.orthographicSize = Screen.height / 2f;
        return cam;
    }

    // A touchable UI element at screen offset (x, y) from the centre, on the UI layer.
    public static T Ui<T>(string name, Transform parent, float x, float y) where T : Component
    {
        GameObject obj = Obj(name, parent, typeof(BoxCollider), typeof(MeshRenderer));
        obj.layer = LayerMask.NameToLayer("UI");
        obj.transform.position = new Vector3(x, y, 0f);
        obj.GetComponent<BoxCollider>().size = new Vector3(40f, 30f, 1f);
        return obj.GetComponent<T>() ?? obj.AddComponent<T>();
    }

    public static TextMesh Text(string name, Transform parent, float x, float y)
    {
        GameObject obj = Obj(name, parent, typeof(MeshRenderer), typeof(TextMesh));
        obj.transform.position = new Vector3(x, y, 0f);
        return obj.GetComponent<TextMesh>();
    }

    public static AudioClip Sound(string path)
    {
        return Resources.Load(path) as AudioClip;
    }

    // A Button2D with the click sound, a Toggle2D with the on and off sounds (Sound/Buttons/).
    public static Button2D Button(string name, Transform parent, float x, float y)
    {
        Button2D button = Ui<Button2D>(name, parent, x, y);
        button._ClickSound = Sound("Sound/Buttons/Click");
        return button;
    }

    public static Toggle2D Toggle(string name, Transform parent, float x, float y)
    {
        Toggle2D toggle = Ui<Toggle2D>(name, parent, x, y);
        toggle._OnSound = Sound("Sound/Buttons/ToggleOn");
        toggle._OffSound = Sound("Sound/Buttons/ToggleOff");
        return toggle;
    }

    // The camera that Camera.main finds (tagged MainCamera).
    public static Camera MainCamera(string name, Transform parent)
    {
        GameObject obj = Obj(name, parent, typeof(Camera));
        obj.tag = "MainCamera";
        return obj.camera;
    }

    // "AudioManager" with its SoundManager; build it first: the UI's Start needs SoundManager started.
    public static SoundManager AudioManager()
    {
        SoundManager sound = Obj("AudioManager", null, typeof(SoundManager)).GetComponent<SoundManager>();
        sound._CurrBGM = string.Empty;   // a saved scene holds an empty string, not null
        return sound;
    }
}
