/*
 * Drives Scene_StageSelect through the Host's Run commands and checks its behaviour against save
 * files written beforehand. Each test first writes what it needs with SaveClear or SaveContinue,
 * then calls OpenStageSelect and presses buttons by object name. It then reads back TextMesh
 * texts, renderer visibility, the manager's fields, the loaded scene name and the saved XML. Mgr
 * reads the manager's static instance, so it is only meaningful after the scene has loaded. Tests
 * that start a game end with WaitForGame, which only checks which scene is loaded.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// Scene_StageSelect: stage pages, Prev/Next/Back, the stage detail, Start and Continue; then their rules.
public class StageSelectTests : HostTest
{
    /// <summary>
    /// Read on every access rather than cached, so after a scene load it returns whatever s_Inst
    /// then holds.
    /// </summary>
    static StageSelecUIManager Mgr { get { return StageSelecUIManager.s_Inst; } }
    static StageDetailUI Detail { get { return StageSelecUIManager.s_Inst._StageDetailUI; } }

    // Saved through the main menu's save data, as a cleared game does.
    static void SaveClear(eDIFFICULTY difficulty, int episode, int stage, eRANK rank, float time)
    {
        ResourceData resource = MainUIManager.s_Inst._ResourceMgr;
        // The rank is stored as its int value, and SaveGame writes the file under the version
        // string the resource manager holds.
        resource._XMLSave.UpdateStageClearData(difficulty, episode, stage, (int)rank, time);
        resource._XMLSave.SaveGame(resource._LastVersionStr);
    }

    static void SaveContinue(int episode, int stage, eDIFFICULTY difficulty)
    {
        // The ContinueObject is filled only so that GetStringForWrite yields the text ContinueData
        // saves as the continue file, which the stage select then finds on opening.
        ContinueObject game = new GameObject("SavedGame").AddComponent<ContinueObject>();
        game._Episode = episode;
        game._Stage = stage;
        game._Difficulty = difficulty;
        new ContinueData().Save(game.GetStringForWrite());
    }

    // Play, then the pages open 2 s after the scene starts.
    static void OpenStageSelect()
    {
        // The 3 s wait covers the 2 s delay before the pages open, with a margin.
        Run("press _btnPlay", "wait 3");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
    }

    /// <summary>
    /// Both look objects up by name; a missing object or component makes the lookup throw, so the
    /// test fails at that line.
    /// </summary>
    static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }
    static bool Shown(string name) { return GameObject.Find(name).renderer.enabled; }
    /// <summary>
    /// The continue file sits in the test's save folder under ContinueData's file name; tests use
    /// this to see whether Yes removed it or No kept it.
    /// </summary>
    bool ContinueFileExists() { return File.Exists(Path.Combine(_SaveFolder, ContinueData.s_CONTINUE_FILENAME)); }

    static SaveEntity SavedPlayer()
    {
        SaveData data;
        // ReadXML reports success by its return value, so a missing or unreadable save file fails
        // the test here.
        Assert.True(GameSaveLoad.ReadXML(GameSaveLoad.s_SAVEDATA_FILENAME, out data));
        return data._Entity;
    }

    // Scene_GamePlay is built elsewhere: only its load is checked here.
    static void WaitForGame(float seconds)
    {
        // Anything thrown while the gameplay scene runs during the wait is caught and ignored, so
        // the scene name afterwards alone decides the outcome.
        try { Run("wait " + seconds); } catch (Exception) { }
        Assert.Equal("Scene_GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void PagesHoldTheStagesWithSavedRanksAndOpenOnTheNextStage()
    {
        // Two clears of 1-1 on different difficulties should give it two rank marks, and 1-8 is
        // the last stage cleared.
        SaveClear(eDIFFICULTY.Normal, 1, 1, eRANK.S, 60f);
        SaveClear(eDIFFICULTY.Hard, 1, 1, eRANK.A, 70f);
        SaveClear(eDIFFICULTY.Normal, 1, 8, eRANK.C, 80f);
        OpenStageSelect();

        // Each stage button holds one child per saved clear, named difficulty then rank; 2-2,
        // never cleared, has none.
        Transform stage11 = GameObject.Find("Stage1_1").transform;
        Assert.NotNull(stage11.FindChild("Normal_S"));
        Assert.NotNull(stage11.FindChild("Hard_A"));
        Assert.Equal(2, stage11.childCount);
        Assert.NotNull(GameObject.Find("Stage1_8").transform.FindChild("Normal_C"));
        Assert.Equal(0, GameObject.Find("Stage2_2").transform.childCount);

        Assert.Equal(1, Mgr._CurSet);           // last clear 1-8: the page of 1-9
        Assert.True(Mgr._StageUI[1].IsOpen);
        Run("press Stage1_1", "wait 0.1");      // its page is closed
        Assert.False(Mgr._IsStageDetail);
        // 1-9 is on the open page, so pressing it opens the detail, whose stage text uses the
        // "episode - stage" form.
        Run("press Stage1_9", "wait 0.1");
        Assert.True(Mgr._IsStageDetail);
        Assert.Equal("1 - 9", Text("_txtStage"));
    }

    [Fact]
    public void PrevNextPagesAndBackToTheMainMenu()
    {
        OpenStageSelect();
        Assert.True(Mgr._StageUI[0].IsOpen);
        // Three presses from page 0 end on page 2 of the three pages, so Next does not move past
        // the last page.
        Run("press _btnNext", "press _btnNext", "press _btnNext");
        Assert.Equal(2, Mgr._CurSet);
        Assert.True(Mgr._StageUI[2].IsOpen);
        Assert.False(Mgr._StageUI[0].IsOpen);
        Run("press _btnPrev");
        Assert.Equal(1, Mgr._CurSet);
        Assert.True(Mgr._StageUI[1].IsOpen);
        // Back loads Scene_Main within 0.1 s.
        Run("press _btnBack", "wait 0.1");
        Assert.Equal("Scene_Main", Application.loadedLevelName);
    }

    [Fact]
    public void DetailShowsEachDifficultyAndLocksHardAndHellWithoutTheRank()
    {
        // 75.25 s shows as 1:15:25: 1 minute, 15 seconds, then 25 hundredths.
        SaveClear(eDIFFICULTY.Normal, 1, 2, eRANK.B, 75.25f);
        OpenStageSelect();
        Run("press Stage1_2", "wait 0.1");
        Assert.Equal("1 - 2", Text("_txtStage"));
        // Normal on 1-2 recommends levels 2~3; Hard and Hell below give 3~5 and 5~7.
        Assert.Equal("2~3", Text("_txtRemindLv"));
        Assert.Equal("1:15:25", Text("_txtClearTime"));
        Assert.True(Shown("_staNormal") && Shown("_RankB") && !Shown("_RankS") && !Shown("_staHard"));

        Run("press _btnNextDifficulty");        // Hard: Normal B is the required rank
        Assert.Equal("3~5", Text("_txtRemindLv"));
        // Hard has no clear on 1-2, so the time reads 0:0:0 and no rank mark shows.
        Assert.Equal("0:0:0", Text("_txtClearTime"));
        Assert.True(Shown("_staHard") && !Shown("_RankB"));
        // Hard is open here, so no lock message is shown.
        Assert.Equal(string.Empty, Text("_txtSysMsg"));

        Run("press _btnNextDifficulty", "press _btnNextDifficulty");   // Hell, and no further: Hard not cleared
        Assert.Equal("5~7", Text("_txtRemindLv"));
        Assert.Equal("Hard opens at rank B on Normal, Hell at rank A on Hard.", Text("_txtSysMsg"));
        // Start on a locked difficulty does nothing: after 3.5 s, longer than Start's 3 s delay,
        // the stage select is still loaded.
        Run("press _btnStart", "wait 3.5");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);

        // Cancel closes the detail; after 1 s another stage can be pressed.
        Run("press _btnCancel", "wait 1", "press Stage1_3", "wait 0.1", "press _btnNextDifficulty");
        Assert.Equal("1 - 3", Text("_txtStage"));
        Assert.True(Shown("_staHard"));         // 1-3 not cleared: Hard locked
        Assert.StartsWith("Hard opens", Text("_txtSysMsg"));
        // Start is refused on locked Hard for 1-3 too; Cancel then closes the detail and hides its
        // stage text.
        Run("press _btnStart", "wait 3.5", "press _btnCancel", "wait 1");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
        Assert.False(Mgr._IsStageDetail);
        Assert.False(Shown("_txtStage"));
    }

    [Fact]
    public void StartSavesStageAndDifficultyThenOpensTheGameAfter3s()
    {
        SaveClear(eDIFFICULTY.Normal, 1, 2, eRANK.A, 50f);
        OpenStageSelect();
        // The test expects Normal rank A on 1-2 to unlock Hard. At 2.5 s the scene has not changed
        // yet, but the selection is already saved.
        Run("press Stage1_2", "wait 0.1", "press _btnNextDifficulty", "press _btnStart", "wait 2.5");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
        SaveEntity saved = SavedPlayer();
        Assert.Equal(new[] { 1, 2, (int)eDIFFICULTY.Hard }, new[] { saved._LastSelectedEpisode, saved._LastSelectedStage, saved._SelectedDifficulty });
        // 2.5 s plus 0.6 s passes the 3 s delay, so the game scene is loaded by then.
        WaitForGame(0.6f);
    }

    [Fact]
    public void ContinueResumesTheSavedGameAndRemovesTheFile()
    {
        SaveContinue(1, 4, eDIFFICULTY.Hell);
        OpenStageSelect();
        // A valid continue file shows Continue and a message starting "There is a saved game".
        Assert.True(Shown("_btnContinue"));
        Assert.StartsWith("There is a saved game", Text("_txtSysMsg"));
        Run("press _btnContinue");
        Assert.True(Mgr._YesNoPopupUI._IsPopupShow);
        Assert.Equal("Continue the saved game?", Text("_txtQuestion"));
        // Yes deletes the continue file at once, before the game scene loads.
        Run("press _btnYes");
        Assert.False(ContinueFileExists());
        WaitForGame(3.1f);
        SaveEntity saved = SavedPlayer();
        // The saved selection is the continue file's 1-4 Hell, not a stage picked on the pages.
        Assert.Equal(new[] { 1, 4, (int)eDIFFICULTY.Hell }, new[] { saved._LastSelectedEpisode, saved._LastSelectedStage, saved._SelectedDifficulty });
    }

    [Fact]
    public void StartOnAnotherStageAsksToDropTheSavedGame()
    {
        SaveContinue(1, 4, eDIFFICULTY.Normal);
        OpenStageSelect();
        // Start on 1-1 while a saved game for 1-4 exists asks first instead of starting.
        Run("press Stage1_1", "wait 0.1", "press _btnStart");
        Assert.True(Mgr._YesNoPopupUI._IsPopupShow);
        // No keeps the file, and 3.5 s later the scene is unchanged, so declining also cancels
        // Start.
        Run("press _btnNo", "wait 3.5");
        Assert.True(ContinueFileExists());
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);

        // Yes drops both the file and the continue object, and Start then goes on with 1-1.
        Run("press _btnStart", "press _btnYes");
        Assert.False(ContinueFileExists());
        Assert.Null(GameObject.Find(ContinueObject.s_CONTINUEOBJ_NAME));
        WaitForGame(3.1f);
        Assert.Equal(1, SavedPlayer()._LastSelectedStage);
    }

    [Fact]
    public void PageBreaksAt8StagesAndAtANewEpisode()
    {
        OpenStageSelect();
        // Pages hold at most 8 stages, and a new episode starts a new page: episode 1 splits 8 and
        // 2, and episode 2 starts its own page with its 2 stages.
        Assert.Equal(3, Mgr._StageUI.Count);
        // Assert.Equal compares element by element, so the manager's screens must be the same
        // pages in the same order.
        Assert.Equal<Screen2D>(Mgr._StageUI, Mgr.screens);
        Assert.Equal(new[] { 1, 1, 2 }, Mgr._StageUI.ConvertAll(ui => ui._Episode).ToArray());
        Assert.Equal(new[] { 8, 2, 2 }, Mgr._StageUI.ConvertAll(ui => ui._StageSetCount).ToArray());
        // Each stage button is parented under its page, checked on both sides of each break.
        Assert.Same(Mgr._StageUI[0].transform, GameObject.Find("Stage1_8").transform.parent);
        Assert.Same(Mgr._StageUI[1].transform, GameObject.Find("Stage1_9").transform.parent);
        Assert.Same(Mgr._StageUI[2].transform, GameObject.Find("Stage2_1").transform.parent);
    }

    [Theory]
    [InlineData(null)]
    [InlineData("")]
    [InlineData("broken")]
    public void NoEmptyOrBrokenContinueFileHidesContinueAndStartsStraightAway(string content)
    {
        // Null writes no file; the empty and "broken" contents are written where the continue file
        // is read.
        if (null != content)
        {
            File.WriteAllText(Path.Combine(_SaveFolder, ContinueData.s_CONTINUE_FILENAME), content);
        }
        OpenStageSelect();
        // Without a usable file Continue is hidden and pressing it opens no popup, and Start goes
        // straight on without asking to drop a saved game.
        Assert.False(Shown("_btnContinue"));
        Assert.Null(GameObject.Find(ContinueObject.s_CONTINUEOBJ_NAME));
        Run("press _btnContinue");
        Assert.False(Mgr._YesNoPopupUI._IsPopupShow);
        Run("press Stage1_1", "wait 0.1", "press _btnStart");
        Assert.False(Mgr._YesNoPopupUI._IsPopupShow);
        WaitForGame(3.1f);
    }
}
