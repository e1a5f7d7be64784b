// The Host's builder of Scene_Tutorial (see Scenes.cs): the game's screen with its UI disabled, the numbered
// tabs of TabSequenceUI over it, and the player on a plain ground.
using UnityEngine;

public static partial class Scenes
{
    static void BuildTutorial()
    {
        AudioManager();
        // The main camera is made a child of the GameCamera object, so moving that node moves the
        // camera; the 2D UI camera stays separate.
        Transform camNode = Obj("CameraObject", null, typeof(GameCamera)).transform;
        MainCamera("Main Camera", camNode);
        Camera2D();

        // A 40 by 40 box one unit thick on the Ground layer; its centre at y -0.5 puts its top
        // face at y 0.
        GameObject ground = Obj("Ground", null, typeof(BoxCollider), typeof(MeshRenderer));
        ground.layer = LayerMask.NameToLayer("Ground");
        ground.GetComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
        ground.GetComponent<BoxCollider>().center = new Vector3(0f, -0.5f, 0f);
        // An empty object with no components, left at the world origin.
        Obj("PlayerStart", null);
        PlayerObject();

        TutorialUIManager manager = Obj("TutorialUIManager", null, typeof(TutorialUIManager)).GetComponent<TutorialUIManager>();
        manager._GameUIRoot = Obj("GameUI", null).transform;
        // These buttons are made only as children of GameUI and none is stored in a field, so they
        // are reached through _GameUIRoot.
        string[] buttons = { "_btnSkip", "_btnSkillMenu", "_btn2X", "_btnView", "_btnHold", "_btnPause" };
        for (int ii = 0; ii < buttons.Length; ++ii)
        {
            // Each button sits 50 below the last: _btnSkip at y 210, _btnSkillMenu at 160, down to
            // _btnPause at 210 - 50 * 5 = -40. The mute toggle goes 50 lower, at -90.
            Button(buttons[ii], manager._GameUIRoot, 360f, 210f - 50f * ii);
        }
        Toggle("_tglMute", manager._GameUIRoot, 360f, -90f);

        TutorialTabs();
    }

    // The tabs 1-11 in a row at the bottom, Quit at its left; the explanations (TextTutorial.xml's TextMesh objects),
    // the picture groups of tabs 2, 7 and 8 (pictures "1", "2", ...) and the two messages.
    static void TutorialTabs()
    {
        TabSequenceUI tabs = Obj("TabSequence", null, typeof(TabSequenceUI)).GetComponent<TabSequenceUI>();
        Transform node = tabs.transform;
        // Quit sits at x -360, and tabs 1 to 11 run from -300 to 300 in steps of 60, all at y
        // -200.
        tabs._btnQuit = Button("_btnQuit", node, -360f, -200f);
        tabs._btn1WaveInfo = Button("_btn1WaveInfo", node, -300f, -200f);
        tabs._btn2GateHp = Button("_btn2GateHp", node, -240f, -200f);
        tabs._btn3CamMode = Button("_btn3CamMode", node, -180f, -200f);
        tabs._btn4Skip = Button("_btn4Skip", node, -120f, -200f);
        tabs._btn52X = Button("_btn52X", node, -60f, -200f);
        tabs._btn6WaveTip = Button("_btn6WaveTip", node, 0f, -200f);
        tabs._btn7PlaceIcon = Button("_btn7PlaceIcon", node, 60f, -200f);
        tabs._btn8Upgrade = Button("_btn8Upgrade", node, 120f, -200f);
        tabs._btn9SkillButton = Button("_btn9SkillButton", node, 180f, -200f);
        tabs._btn10PauseMenu = Button("_btn10PauseMenu", node, 240f, -200f);
        tabs._btn11PlayerHold = Button("_btn11PlayerHold", node, 300f, -200f);

        // The text explanations for tabs 1, 3, 4, 5, 6, 9, 10 and 11 share the point (0, 40) and
        // overlap. Tabs 2, 7 and 8 get picture groups instead.
        tabs._Explane1 = Text("Explane1", node, 0f, 40f).transform;
        tabs._Explane3 = Text("Explane3", node, 0f, 40f).transform;
        tabs._Explane4 = Text("Explane4", node, 0f, 40f).transform;
        tabs._Explane5 = Text("Explane5", node, 0f, 40f).transform;
        tabs._Explane6 = Text("Explane6", node, 0f, 40f).transform;
        tabs._Explane9 = Text("Explane9", node, 0f, 40f).transform;
        tabs._Explane10 = Text("Explane10", node, 0f, 40f).transform;
        tabs._Explane11 = Text("Explane11", node, 0f, 40f).transform;
        tabs._ImageGroup2 = Pictures("ImageGroup2", node, 2);
        tabs._ImageGroup7 = Pictures("ImageGroup7", node, 3);
        tabs._ImageGroup8 = Pictures("ImageGroup8", node, 2);
        // Both messages share the point (0, 180).
        tabs._TabNumMsg = Text("TabNumMsg", node, 0f, 180f).transform;
        tabs._TabMsg = Text("TabMsg", node, 0f, 180f).transform;
    }

    static Transform Pictures(string name, Transform parent, int count)
    {
        Transform group = Obj(name, parent).transform;
        // Numbering starts at 1, so a count of 3 makes children named "1", "2" and "3", and a
        // count of 0 leaves the group empty.
        for (int ii = 1; ii <= count; ++ii)
        {
            Obj(ii.ToString(), group, typeof(MeshRenderer));
        }
        return group;
    }
}
