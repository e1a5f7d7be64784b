// The Unity player's part for the Host and the tests: starts the engine stand-in at Scene_Main, steps frames
// and turns one typed command into touches, keys and GUI clicks.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public static class HostShell
{
    /// <summary>
    /// Fixed time step for every stepped frame. Timed commands are counted in these steps, so one
    /// second is 30 frames.
    /// </summary>
    public const float s_FRAME = 1f / 30f;

    /// <summary>
    /// Start clears this flag and the "quit" command sets it. The caller's read loop checks it
    /// after each Execute and stops.
    /// </summary>
    public static bool s_Finished;

    /// <summary>
    /// The save folder is created and set as persistentDataPath before Scene_Main loads, so save
    /// lookups made while the scene starts already point there. One frame is stepped at once, so
    /// the first typed command meets a scene that has been stepped.
    /// </summary>
    public static void Start(string saveFolder)
    {
        EngineLoop.Reset();
        Directory.CreateDirectory(saveFolder);
        Application.persistentDataPath = saveFolder;
        EngineLoop.SceneBuilder = Scenes.Build;
        s_Finished = false;
        EngineLoop.LoadScene("Scene_Main");
        Frame();
    }

    public static void Frame()
    {
        EngineLoop.Step(s_FRAME);
    }

    public static void Wait(float seconds)
    {
        // The seconds are rounded to whole frames. For example, 0.5 s becomes 15 frames, while
        // 0.01 s rounds to 0 and steps nothing.
        for (int ii = 0; ii < Mathf.RoundToInt(seconds / s_FRAME); ++ii)
        {
            Frame();
        }
    }

    // A touch that begins on the screen point and ends there in the next frame.
    public static void Touch(Vector3 screenPos)
    {
        // Takes two frames: Began in one, Ended in the next. The Touch is left at its default
        // finger id.
        Input.SetTouches(new Touch { position = screenPos, phase = TouchPhase.Began });
        Frame();
        Input.SetTouches(new Touch { position = screenPos, phase = TouchPhase.Ended });
        Frame();
    }

    static Touch Finger(int id, Vector2 position, Vector2 delta, TouchPhase phase)
    {
        return new Touch { fingerId = id, position = position, deltaPosition = delta, phase = phase };
    }

    // Two fingers 100 pixels apart at the screen's centre move apart by the distance (negative: together).
    public static void Pinch(float distance)
    {
        // The fingers start 50 px either side of the centre, and each moves half the distance
        // outward in one Moved frame. For distance 40, move is (20, 0), so they end 140 px apart
        // with deltas of -20 and +20. For -100 they meet at the centre.
        Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 half = new Vector2(50f, 0f);
        Vector2 move = new Vector2(distance / 2f, 0f);
        Input.SetTouches(Finger(0, centre - half, Vector2.zero, TouchPhase.Began), Finger(1, centre + half, Vector2.zero, TouchPhase.Began));
        Frame();
        Input.SetTouches(Finger(0, centre - half - move, -move, TouchPhase.Moved), Finger(1, centre + half + move, move, TouchPhase.Moved));
        Frame();
        Input.SetTouches(Finger(0, centre - half - move, Vector2.zero, TouchPhase.Ended), Finger(1, centre + half + move, Vector2.zero, TouchPhase.Ended));
        Frame();
    }

    // Three fingers rest on the screen for the seconds, then lift.
    public static void ThreeFingers(float seconds)
    {
        // The loop runs frames + 1 times: one Began, frames - 1 Stationary, then one Ended. For
        // 0.1 s that is 3 frames, giving Began, Stationary, Stationary, Ended. For 0 s the Max
        // keeps one frame, so the fingers begin and then end. Positions are fixed pixels, not
        // scaled to Screen.
        int frames = Mathf.Max(1, Mathf.RoundToInt(seconds / s_FRAME));
        for (int ii = 0; ii <= frames; ++ii)
        {
            TouchPhase phase = 0 == ii ? TouchPhase.Began : (frames == ii ? TouchPhase.Ended : TouchPhase.Stationary);
            Input.SetTouches(Finger(0, new Vector2(300f, 240f), Vector2.zero, phase), Finger(1, new Vector2(400f, 240f), Vector2.zero, phase),
                Finger(2, new Vector2(500f, 240f), Vector2.zero, phase));
            Frame();
        }
    }

    // One finger rests 0.3 s at the screen's centre, moves by (dx, dy) pixels over 10 frames, then lifts.
    public static void Drag(float dx, float dy)
    {
        // One Began frame plus 9 Stationary frames hold the finger for 10 frames (about 0.33 s).
        // Ten Moved frames then each add a tenth of the drag. For dx 100 that is 10 px a frame,
        // ending at the centre plus (dx, dy). The whole gesture takes 21 frames.
        Vector2 position = new Vector2(Screen.width / 2f, Screen.height / 2f);
        Vector2 step = new Vector2(dx / 10f, dy / 10f);
        Input.SetTouches(Finger(0, position, Vector2.zero, TouchPhase.Began));
        Frame();
        for (int ii = 0; ii < 9; ++ii)
        {
            Input.SetTouches(Finger(0, position, Vector2.zero, TouchPhase.Stationary));
            Frame();
        }
        for (int ii = 0; ii < 10; ++ii)
        {
            position += step;
            Input.SetTouches(Finger(0, position, step, TouchPhase.Moved));
            Frame();
        }
        Input.SetTouches(Finger(0, position, Vector2.zero, TouchPhase.Ended));
        Frame();
    }

    public static string Execute(string line)
    {
        // Splitting into at most two parts keeps the command word apart from the rest of the line,
        // which may hold spaces. For example, "tap 3 -4" gives "tap" and "3 -4".
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank line returns empty text without stepping a frame.
        if (0 == words.Length)
        {
            return string.Empty;
        }
        string arg = 1 < words.Length ? words[1] : string.Empty;

        switch (words[0])
        {
            case "press":
                // The object is looked up by its exact name, checked against the 2D camera's view,
                // then touched at its 2D camera screen point.
                GameObject target = GameObject.Find(arg);
                if (null == target)
                {
                    return "no object " + arg;
                }
                if (!OnScreen(target))
                {
                    return arg + " is off the screen";
                }
                Touch(GameObject.Find("2D Camera").camera.WorldToScreenPoint(target.transform.position));
                break;

            case "tap":
                // X and Z are world ground coordinates at height 0, projected through Camera.main.
                // "3 4" touches ground (3, 0, 4), and any words after Z are ignored.
                string[] xz = arg.Split(' ');
                if (2 > xz.Length)
                {
                    return "tap needs X Z";
                }
                Vector3 ground = new Vector3(Number(xz[0]), 0f, Number(xz[1]));
                Touch(Camera.main.WorldToScreenPoint(ground));
                break;

            case "pinch":
                Pinch(Number(arg));
                break;

            case "three":
                ThreeFingers(Number(arg));
                break;

            case "drag":
                string[] delta = arg.Split(' ');
                if (2 > delta.Length)
                {
                    return "drag needs DX DY";
                }
                Drag(Number(delta[0]), Number(delta[1]));
                break;

            case "key":
                // Only the argument "escape" maps to a key; any other argument sends KeyCode.None.
                // One frame is stepped so scripts can read the key-up.
                Input.SetKeyUp("escape" == arg ? KeyCode.Escape : KeyCode.None);
                Frame();
                break;

            case "gui":
                GUI.ClickLabel(arg);
                Frame();
                break;

            case "wait":
                Wait(Number(arg));
                break;

            case "show":
                // Returns at once, because Show already reports a quit request itself.
                return Show();

            case "quit":
                // Steps no frame; it only marks the loop as finished.
                s_Finished = true;
                break;

            default:
                return "unknown command " + words[0];
        }
        // After each command that ran, reports whether the game asked to quit during those frames.
        return Application.QuitRequested ? "application quit" : string.Empty;
    }

    // A UI element is on the screen when the 2D camera sees it (a closed Screen2D is moved out of view).
    static bool OnScreen(GameObject obj)
    {
        // With no 2D camera, every object counts as visible. Bounds are inclusive. With the 2D
        // camera from Scenes, on an 800-pixel-wide screen an object at x 380 maps to screen x 780,
        // which is visible.
        GameObject cam = GameObject.Find("2D Camera");
        if (null == cam)
        {
            return true;
        }
        Vector3 point = cam.camera.WorldToScreenPoint(obj.transform.position);
        return point.x >= 0f && point.y >= 0f && point.x <= Screen.width && point.y <= Screen.height;
    }

    static float Number(string text)
    {
        // Invariant culture makes "1.5" parse on any machine locale. Empty or malformed text
        // throws FormatException, which the caller prints.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    public static string Show()
    {
        StringBuilder sb = new StringBuilder();
        sb.AppendLine("scene: " + Application.loadedLevelName + "  time: " + Time.time.ToString("0.0", CultureInfo.InvariantCulture));
        foreach (GameObject obj in EngineLoop.Objects)
        {
            TextMesh mesh = obj.GetComponent<TextMesh>();
            // A text is listed only when it is non-empty, its renderer is missing or enabled, and
            // its position lies on screen. Text in a closed Screen2D is therefore left out.
            if (null != mesh && !string.IsNullOrEmpty(mesh.text) && (null == obj.renderer || obj.renderer.enabled) && OnScreen(obj))
            {
                sb.AppendLine("text " + obj.name + ": " + mesh.text);
            }
        }
        foreach (string text in GUI.Texts)
        {
            sb.AppendLine("gui: " + text);
        }
        if (null != Application.OpenedURL)
        {
            sb.AppendLine("url opened: " + Application.OpenedURL);
        }
        if (Application.QuitRequested)
        {
            sb.AppendLine("application quit");
        }
        // TrimEnd drops the final line break left by AppendLine.
        return sb.ToString().TrimEnd();
    }
}
