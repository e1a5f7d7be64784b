// The Host's builder of Scene_Tutorial (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
    static void BuildTutorial()
    {
        Debug.LogError("Host: Scene_Tutorial is not built yet");
    }
}
