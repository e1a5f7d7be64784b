// The Host's builder of Scene_StageSelect (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
    // On the screen (800x480, centre 0,0): the stage buttons of the open page at y 120 and 40 (StageUI), the menu
    // in the corners, the detail below them, the popup's buttons at the top.
    static void BuildStageSelect()
    {
        AudioManager();
        MainCamera("Main Camera", null);
        Camera2D();

        MenuUI menu = Obj("MenuUI", null, typeof(MenuUI)).GetComponent<MenuUI>();
        menu._btnBack = Button("_btnBack", menu.transform, -350f, 200f);
        menu._btnPrev = Button("_btnPrev", menu.transform, -350f, -200f);
        menu._btnNext = Button("_btnNext", menu.transform, 350f, -200f);
        menu.Open();    // the scene shows its menu from the start

        // Built where it shows (StageDetailUI.s_UI_SHOWPOS), so its children show at these places; its Init hides it.
        StageDetailUI detail = Obj("StageDetailUI", null, typeof(StageDetailUI)).GetComponent<StageDetailUI>();
        detail.transform.position = StageDetailUI.s_UI_SHOWPOS;
        Transform t = detail.transform;
        detail._txtStage = Text("_txtStage", t, 0f, -20f);
        detail._btnPrevDifficulty = Button("_btnPrevDifficulty", t, -250f, -60f);
        detail._staNormal = Ui<Element2D>("_staNormal", t, -150f, -60f);
        detail._staHard = Ui<Element2D>("_staHard", t, -100f, -60f);
        detail._staHell = Ui<Element2D>("_staHell", t, -50f, -60f);
        detail._RankS = Ui<Transform>("_RankS", t, 50f, -60f);
        detail._RankA = Ui<Transform>("_RankA", t, 90f, -60f);
        detail._RankB = Ui<Transform>("_RankB", t, 130f, -60f);
        detail._RankC = Ui<Transform>("_RankC", t, 170f, -60f);
        detail._RankD = Ui<Transform>("_RankD", t, 210f, -60f);
        detail._btnNextDifficulty = Button("_btnNextDifficulty", t, 300f, -60f);
        detail._txtRemindLv = Text("_txtRemindLv", t, -150f, -100f);
        detail._txtClearTime = Text("_txtClearTime", t, 100f, -100f);
        detail._btnStart = Button("_btnStart", t, -100f, -150f);
        detail._btnCancel = Button("_btnCancel", t, 100f, -150f);
        // Not children: Continue and its message show while the detail is hidden (the detail hides its children).
        detail._btnContinue = Button("_btnContinue", null, 0f, -200f);
        detail._txtSysMsg = Text("_txtSysMsg", null, 0f, 200f);

        YesNoPopup popup = Obj("YesNoPopup", null, typeof(YesNoPopup)).GetComponent<YesNoPopup>();
        popup._txtQuestion = Text("_txtQuestion", popup.transform, 0f, 230f);
        popup._btnYes = Button("_btnYes", popup.transform, -150f, 170f);
        popup._btnNo = Button("_btnNo", popup.transform, 150f, 170f);

        StageSelecUIManager manager = Obj("StageSelecUIManager", null, typeof(StageSelecUIManager)).GetComponent<StageSelecUIManager>();
        manager._MenuUI = menu;
        manager._StageDetailUI = detail;
        manager._YesNoPopupUI = popup;
    }
}
