// The Host's builder of Scene_Main (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// AudioManager is built first, then the main camera and the 2D UI camera, before any UI
    /// objects exist.
    /// </summary>
    static void BuildMain()
    {
        AudioManager();
        MainCamera("Main Camera", null);
        Camera2D();

        // The four buttons stack in a column at x 0, 80 units apart (120, 40, -40, -120), and the
        // two toggles sit at x -300 and 300 on y 200, all children of MainUI.
        MainUI ui = Obj("MainUI", null, typeof(MainUI)).GetComponent<MainUI>();
        ui._btnPlay = Button("_btnPlay", ui.transform, 0f, 120f);
        ui._btnHowtoPlay = Button("_btnHowtoPlay", ui.transform, 0f, 40f);
        ui._btnResetData = Button("_btnResetData", ui.transform, 0f, -40f);
        ui._btnHomeLink = Button("_btnHomeLink", ui.transform, 0f, -120f);
        ui._tglMute = Toggle("_tglMute", ui.transform, -300f, 200f);
        ui._tglLang = Toggle("_tglLang", ui.transform, 300f, 200f);

        MainUIManager manager = Obj("MainUIManager", null, typeof(MainUIManager)).GetComponent<MainUIManager>();
        // Both manager fields point to the same MainUI.
        manager._MainUI = ui;
        manager._default = ui;
    }
}
