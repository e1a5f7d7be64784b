// The Host's builder of Scene_GamePlay (see Scenes.cs) and of the stage maps loaded on top of it.
using UnityEngine;

public static partial class Scenes
{
    static void BuildGamePlay()
    {
        AudioManager();
        // Main Camera is a child of the GameCamera node, so it follows that node's transform. It
        // is the tagged camera that Camera.main and the "tap" command project through.
        Transform camNode = Obj("CameraObject", null, typeof(GameCamera)).transform;
        MainCamera("Main Camera", camNode);
        // The same "2D Camera" object gets the game's Camera2D component. The Find below needs
        // this object to exist first.
        Camera2D().gameObject.AddComponent<Camera2D>();

        PlayerObject();

        GamePlayUIManager ui = Obj("GamePlayUIManager", null, typeof(GamePlayUIManager)).GetComponent<GamePlayUIManager>();
        Transform uiRoot = ui.transform;
        ui._2DCam = GameObject.Find("2D Camera").GetComponent<Camera2D>();
        // Each builder below parents its objects under the manager and fills the manager's public
        // fields. Text and Ui set transform.position after parenting, so all coordinates are
        // absolute screen offsets from the centre, not offsets from the parent.
        GamePlayHUD(uiRoot, ui);
        GamePlayYesNoPopup(uiRoot, ui);
        // The tower menu, the skill menu and the pause menu
        BuildTowerUi(uiRoot, ui);
        GamePlaySkillUI(uiRoot, ui);
        BuildPauseUi(uiRoot, ui);

        // GameManager is created last, after the player, cameras and every UI field already exist.
        Obj("GameManager", null, typeof(GameManager));
    }

    // "Player" from its placeholder prefab (CharacterController, Player, its clips and PickingCollider), with its sounds.
    static Player PlayerObject()
    {
        // The instance is renamed because Instantiate adds "(Clone)" to the name, and name lookups
        // expect "Player".
        GameObject obj = Object.Instantiate(Resources.Load("Player/Player")) as GameObject;
        obj.name = "Player";
        Player player = obj.GetComponent<Player>();
        player._Levelup = Sound("Sound/LevelUp");
        player._PickPointer = Sound("Sound/Pick");
        return player;
    }

    // HUD (the default screen: TextGame.xml's labels and the values), Skip, the clear and failed screens.
    static void GamePlayHUD(Transform uiRoot, GamePlayUIManager ui)
    {
        // Labels sit at x -380 with their values 100 px to the right. Rows are 20 px apart, from y
        // 220 down to 80. On an 800 x 480 screen, x -380 is 20 px from the left edge.
        Screen2D hud = Obj("HUD", uiRoot, typeof(Screen2D)).GetComponent<Screen2D>();
        ui._default = hud;
        Text("txtWave", hud.transform, -380f, 220f);
        Text("txtNextWave", hud.transform, -380f, 200f);
        Text("txtGateHP", hud.transform, -380f, 180f);
        Text("txtLevel", hud.transform, -380f, 160f);
        Text("txtExp", hud.transform, -380f, 140f);
        Text("txtMP", hud.transform, -380f, 120f);
        Text("txtSP", hud.transform, -380f, 100f);
        Text("txtSG", hud.transform, -380f, 80f);
        ui._txtWaveNum = Text("_txtWaveNum", hud.transform, -280f, 220f);
        ui._txtNextWaveTime = Text("_txtNextWaveTime", hud.transform, -280f, 200f);
        ui._txtGateHPNum = Text("_txtGateHPNum", hud.transform, -280f, 180f);
        ui._txtLevelNum = Text("_txtLevelNum", hud.transform, -280f, 160f);
        ui._txtExpNum = Text("_txtExpNum", hud.transform, -280f, 140f);
        ui._txtMpNum = Text("_txtMpNum", hud.transform, -280f, 120f);
        ui._txtSpNum = Text("_txtSpNum", hud.transform, -280f, 100f);
        ui._txtSGNum = Text("_txtSGNum", hud.transform, -280f, 80f);
        ui._btnSkip = Button("_btnSkip", hud.transform, 360f, 210f);
        // Parented to its button at the same spot, so the label moves and hides with the button.
        Text("txtSkip", ui._btnSkip.transform, 360f, 210f);

        // The clear and failed screens are separate Screen2D objects centred on the screen. Each
        // has its title above and its OK button below the centre.
        ui._ClearScreen = Obj("ClearScreen", uiRoot, typeof(Screen2D)).GetComponent<Screen2D>();
        Text("txtClear", ui._ClearScreen.transform, 0f, 60f);
        Text("txtRank", ui._ClearScreen.transform, -60f, 20f);
        ui._txtRankNum = Text("_txtRankNum", ui._ClearScreen.transform, 0f, 20f);
        ui._btnClearOK = Button("_btnClearOK", ui._ClearScreen.transform, 0f, -60f);

        ui._FailedScreen = Obj("FailedScreen", uiRoot, typeof(Screen2D)).GetComponent<Screen2D>();
        Text("txtFailed", ui._FailedScreen.transform, 0f, 60f);
        ui._btnFailedOK = Button("_btnFailedOK", ui._FailedScreen.transform, 0f, -60f);
    }

    static void GamePlayYesNoPopup(Transform uiRoot, GamePlayUIManager ui)
    {
        // The question sits above the centre, with Yes to the left and No to the right, 40 px
        // below it.
        ui._YesNoPopupScr = Obj("YesNoPopup", uiRoot, typeof(YesNoPopup)).GetComponent<YesNoPopup>();
        ui._YesNoPopupScr._txtQuestion = Text("_txtQuestion", ui._YesNoPopupScr.transform, 0f, 40f);
        ui._YesNoPopupScr._btnYes = Button("_btnYes", ui._YesNoPopupScr.transform, -60f, -40f);
        ui._YesNoPopupScr._btnNo = Button("_btnNo", ui._YesNoPopupScr.transform, 60f, -40f);
    }

    // Tower place icon (a button and its MP cost for each tower that can be placed) and the tower menu (a screen
    // that a tapped tower opens: upgrade, race change, sell, warp with their costs).
    static void BuildTowerUi(Transform uiRoot, GamePlayUIManager ui)
    {
        // The four place buttons form a row at y -200, 60 px apart from x 180 to 360. Each cost
        // text sits 30 px above its button.
        Text("txtTower", uiRoot, 120f, -200f);
        ui._btnPlaceElec = Button("_btnPlaceElec", uiRoot, 180f, -200f);
        ui._btnPlaceWind = Button("_btnPlaceWind", uiRoot, 240f, -200f);
        ui._btnPlaceFire = Button("_btnPlaceFire", uiRoot, 300f, -200f);
        ui._btnPlaceIce = Button("_btnPlaceIce", uiRoot, 360f, -200f);
        ui._txtPlaceElec = Text("_txtPlaceElec", uiRoot, 180f, -170f);
        ui._txtPlaceWind = Text("_txtPlaceWind", uiRoot, 240f, -170f);
        ui._txtPlaceFire = Text("_txtPlaceFire", uiRoot, 300f, -170f);
        ui._txtPlaceIce = Text("_txtPlaceIce", uiRoot, 360f, -170f);

        // The tower menu is a column at the left edge (x -360), with buttons 40 px apart. Cost
        // texts sit 80 px to the right, and the warp row shows a count instead of a cost.
        ui._TowerMenu = Obj("TowerMenu", uiRoot, typeof(Screen2D)).GetComponent<Screen2D>();
        Transform menu = ui._TowerMenu.transform;
        ui._btnUpgrade = Button("_btnUpgrade", menu, -360f, 40f);
        ui._btnRaceChange = Button("_btnRaceChange", menu, -360f, 0f);
        ui._btnSell = Button("_btnSell", menu, -360f, -40f);
        ui._btnWarp = Button("_btnWarp", menu, -360f, -80f);
        Text("txtUpgrade", ui._btnUpgrade.transform, -360f, 40f);
        Text("txtRaceChange", ui._btnRaceChange.transform, -360f, 0f);
        Text("txtSell", ui._btnSell.transform, -360f, -40f);
        Text("txtWarp", ui._btnWarp.transform, -360f, -80f);
        ui._txtUpgradeCost = Text("_txtUpgradeCost", menu, -280f, 40f);
        ui._txtRaceChangeCost = Text("_txtRaceChangeCost", menu, -280f, 0f);
        ui._txtSellCost = Text("_txtSellCost", menu, -280f, -40f);
        ui._txtWarpCount = Text("_txtWarpCount", menu, -280f, -80f);
    }

    // Skill menu (the SkillUI screen), active skill buttons, 2X, view, hold and the monster information.
    static void GamePlaySkillUI(Transform uiRoot, GamePlayUIManager ui)
    {
        // The right-hand column at x 360 is spaced 50 px apart. The three active skill buttons
        // form a row at the bottom left.
        ui._btnSkillMenu = Button("_btnSkillMenu", uiRoot, 360f, 160f);
        Text("txtSkill", ui._btnSkillMenu.transform, 360f, 160f);
        ui._btn2X = Button("_btn2X", uiRoot, 360f, 110f);
        ui._btnView = Button("_btnView", uiRoot, 360f, 60f);
        ui._btnHold = Button("_btnHold", uiRoot, 360f, 10f);
        ui._btnUseMeteor = Button("_btnUseMeteor", uiRoot, -360f, -200f);
        ui._btnUseIceStone = Button("_btnUseIceStone", uiRoot, -300f, -200f);
        ui._btnUseShuffle = Button("_btnUseShuffle", uiRoot, -240f, -200f);

        // Monster information sits at the top centre, in the same rows as the HUD (y 220 to 180).
        MonsterInfoUI info = Obj("MonsterInfo", uiRoot, typeof(MonsterInfoUI)).GetComponent<MonsterInfoUI>();
        info._txtName = Text("_txtName", info.transform, 0f, 220f);
        info._txtHp = Text("_txtHp", info.transform, 0f, 200f);
        info._txtResist = Text("_txtResist", info.transform, 0f, 180f);
        ui._MonsterInfoScr = info;

        // Each skill has its button at x -60 and its level text at x 0 in the same row, 40 px
        // apart from y 100 to -100. SP is shown above the rows and Back below them.
        SkillUI skill = Obj("SkillUI", uiRoot, typeof(SkillUI)).GetComponent<SkillUI>();
        Transform menu = skill.transform;
        skill._txtSp = Text("_txtSp", menu, 0f, 140f);
        skill._btnInsite = Button("_btnInsite", menu, -60f, 100f);
        skill._txtInsiteLv = Text("_txtInsiteLv", menu, 0f, 100f);
        skill._btnHaste = Button("_btnHaste", menu, -60f, 60f);
        skill._txtHasteLv = Text("_txtHasteLv", menu, 0f, 60f);
        skill._btnMight = Button("_btnMight", menu, -60f, 20f);
        skill._txtMightLv = Text("_txtMightLv", menu, 0f, 20f);
        skill._btnHolyFreeze = Button("_btnHolyFreeze", menu, -60f, -20f);
        skill._txtHolyFreezeLv = Text("_txtHolyFreezeLv", menu, 0f, -20f);
        skill._btnMeteor = Button("_btnMeteor", menu, -60f, -60f);
        skill._txtMeteorLv = Text("_txtMeteorLv", menu, 0f, -60f);
        skill._btnIceStone = Button("_btnIceStone", menu, -60f, -100f);
        skill._txtIceStoneLv = Text("_txtIceStoneLv", menu, 0f, -100f);
        skill._btnBack = Button("_btnBack", menu, 0f, -140f);
        ui._SkillUI = skill;
    }

    // The pause button and the pause menu (the PauseUI screen: mute, resume, quit, save and quit with their labels).
    static void BuildPauseUi(Transform uiRoot, GamePlayUIManager ui)
    {
        // The pause button is 60 px left of Skip in the top row. The pause menu is a column at x
        // 150, 50 px apart.
        ui._btnPause = Button("_btnPause", uiRoot, 300f, 210f);
        ui._PauseUI = Obj("PauseUI", uiRoot, typeof(PauseUI)).GetComponent<PauseUI>();
        Transform menu = ui._PauseUI.transform;
        ui._PauseUI._tglMute = Toggle("_tglMute", menu, 150f, 100f);
        ui._PauseUI._btnResume = Button("_btnResume", menu, 150f, 50f);
        ui._PauseUI._btnQuit = Button("_btnQuit", menu, 150f, 0f);
        ui._PauseUI._btnSaveAndQuit = Button("_btnSaveAndQuit", menu, 150f, -50f);
        Text("txtResume", ui._PauseUI._btnResume.transform, 150f, 50f);
        Text("txtQuit", ui._PauseUI._btnQuit.transform, 150f, 0f);
        Text("txtSaveAndQuit", ui._PauseUI._btnSaveAndQuit.transform, 150f, -50f);
    }

    // The stage map Scene_Stage{episode}_{stage}, loaded on top of Scene_GamePlay: every stage has the same map,
    // a 40 x 40 ground with two way paths (monsters come from the left and walk to the gate on the right).
    static void BuildStageMap(string name)
    {
        // The name must end in two underscore-separated integers. "Scene_Stage1_3" gives "1_3",
        // then ["1", "3"]: episode 1, stage 3.
        string[] numbers = name.Substring("Scene_Stage".Length).Split('_');

        GameObject ground = Obj("Ground", null, typeof(BoxCollider), typeof(MeshRenderer));
        ground.layer = LayerMask.NameToLayer("Ground");
        // A box 1 unit high centred at y -0.5 puts the top face at y 0, the height the way points
        // and "tap" ground points use.
        ground.GetComponent<BoxCollider>().size = new Vector3(40f, 1f, 40f);
        ground.GetComponent<BoxCollider>().center = new Vector3(0f, -0.5f, 0f);

        Obj("PlayerStart", null).transform.position = new Vector3(0f, 0f, -2f);

        // Path 0 runs at z 4 and path 1 at z -4. Each goes Start (x -8), then "1" (x 0), and both
        // end at the shared Dest (8, 0, 0). This matches the path count of 2 and destination count
        // of 1 below.
        for (int path = 0; path < 2; ++path)
        {
            float z = 0 == path ? 4f : -4f;
            Transform way = Obj("WayPoint" + path, null).transform;
            Obj("Start", way).transform.position = new Vector3(-8f, 0f, z);
            Obj("1", way).transform.position = new Vector3(0f, 0f, z);
            Obj("Dest", way).transform.position = new Vector3(8f, 0f, 0f);
        }

        Notify notify = Obj("Notify", null, typeof(Notify)).GetComponent<Notify>();
        notify._Episode = int.Parse(numbers[0]);
        notify._StageNum = int.Parse(numbers[1]);
        notify._PathCount = 2;
        notify._DestCount = 1;
    }
}
