// The Host's builder of Scene_StageSelect (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
    static void BuildStageSelect()
    {
        Debug.LogError("Host: Scene_StageSelect is not built yet");
    }
}
