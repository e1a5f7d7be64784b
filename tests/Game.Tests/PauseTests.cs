/*
 * Tests the pause menu and the continue file of Scene_GamePlay. Play writes stage 1-1 Normal into
 * the save and loads the scene. SaveAndQuit goes through pause, save and quit, and the popup's
 * YES, then checks that the stage select loaded; Continue then waits for that scene's pages and
 * continues, so the tests call SaveAndQuit before Continue. ContinueFile is the file in this
 * test's save folder whose presence the tests check.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The pause menu (mute, resume, quit, save and quit) and continuing the saved game; then their rules.
public class PauseTests : HostTest
{
    static GameManager Game { get { return GameManager.s_Inst; } }
    static GamePlayUIManager Ui { get { return GamePlayUIManager.s_Inst; } }

    // The main menu has made the save: stage 1-1 Normal, then the game.
    static void Play()
    {
        ResourceData resource = MainUIManager.s_Inst._ResourceMgr;
        resource._XMLSave.UpdateSelectStageData(1, 1, eDIFFICULTY.Normal);
        resource._XMLSave.SavePlayer(resource._LastVersionStr);
        EngineLoop.LoadScene("Scene_GamePlay");
        Run("wait 0.1");
    }

    string ContinueFile { get { return Path.Combine(_SaveFolder, ContinueData.s_CONTINUE_FILENAME); } }

    static void SaveAndQuit()
    {
        // The save popup's YES is a scene button pressed by name, unlike the quit prompt's OnGUI
        // button that gui clicks.
        Run("press _btnPause", "press _btnSaveAndQuit", "press _btnYes", "wait 0.1");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
    }

    // From the stage select (its pages open 2 s after it starts): Continue, YES, the game starts 3 s later.
    static void Continue()
    {
        // The 3 s wait covers the 2 s before the pages open, and the 3.5 s wait covers the 3 s
        // before the game starts.
        Run("wait 3", "press _btnContinue", "press _btnYes", "wait 3.5");
        Assert.Equal("Scene_GamePlay", Application.loadedLevelName);
    }

    [Fact]
    public void PauseStopsTheMonstersAndResumeGoesOn()
    {
        Play();
        // One monster is out after a second. The quit prompt is answered NO once while playing,
        // and then the game is paused and the monster's spot noted.
        Run("press _btnSkip", "wait 1", "key escape", "gui NO", "press _btnPause");
        MonsterAI mob = Game._MonsterMgr._Monsters[0];
        Vector3 at = mob._Trans.position;
        Run("key escape", "gui NO", "wait 2");                  // NO to quitting leaves the game paused
        Assert.True(Ui._PauseUI.IsOpen);
        Assert.Equal(0f, Time.timeScale);
        // With the time scale at 0 the monster has not moved in the 2 s.
        Assert.Equal(at, mob._Trans.position);
        Run("press _btnResume", "wait 1");
        Assert.False(Ui._PauseUI.IsOpen);
        Assert.Equal(1f, Time.timeScale);
        Assert.NotEqual(at, mob._Trans.position);
    }

    [Fact]
    public void MuteInThePauseMenuIsSaved()
    {
        Play();
        Run("press _btnPause", "press _tglMute");
        Assert.True(SoundManager.s_Inst._IsMute);
        SaveData data;
        Assert.True(GameSaveLoad.ReadXML(GameSaveLoad.s_SAVEDATA_FILENAME, out data));
        Assert.True(data._Entity._IsMute);
        // The reload builds a new game, which opens with the mute read from the save.
        EngineLoop.LoadScene("Scene_GamePlay");                 // the next game starts muted
        Run("wait 0.1");
        Assert.True(Ui._PauseUI._tglMute.val);
        Assert.True(SoundManager.s_Inst._IsMute);
    }

    [Fact]
    public void QuitLoadsTheStageSelect()
    {
        Play();
        Run("press _btnPause", "press _btnQuit", "wait 0.1");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
        // A plain quit sets time back to 1 and writes no continue file.
        Assert.False(File.Exists(ContinueFile));
    }

    [Fact]
    public void SaveAndQuitAsksThenYesWritesTheContinueFileAndLoadsTheStageSelect()
    {
        Play();
        Run("wait 2", "press _btnPause", "press _btnSaveAndQuit");
        Assert.True(Ui._YesNoPopupScr._IsPopupShow);
        Assert.Equal("Save the game and quit?", Ui._YesNoPopupScr._txtQuestion.text);
        Assert.False(File.Exists(ContinueFile));
        Run("press _btnYes", "wait 0.1");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
        Assert.StartsWith("1,1,0,0,20,100,2.", File.ReadAllText(ContinueFile));
        Run("wait 3");                                          // time runs again: the pages open
        Assert.Equal("", HostShell.Execute("press Stage1_1"));
    }

    [Fact]
    public void ContinueRestoresWaveGateHpMpTimeAndTowers()
    {
        Play();
        // The Electronic tower is placed at the tapped spot (2, 0), which is where it is found
        // again after continuing.
        Run("press _btnPlaceElec", "tap 2 0", "wait 3");         // the player walks there and places it
        TowerAI tower = Game._TowerMgr._mapPlacedTower.Values.Single();
        Game._TowerMgr.UpgradeTower(tower._TowerID, out tower);
        tower._KillCount = 4;
        // A _CurrentWave of 2 shows as "3/4" after continuing, and Skip then starts the third
        // wave.
        Game._MonsterMgr._CurrentWave = 2;
        Game._MonsterMgr._CurrDefenceHP = 13;
        Game._PlayerScript._Stat._CurrMp = 55;
        Run("wait 5");
        float played = Time.time - Game._PlayStartTime;
        SaveAndQuit();
        Continue();
        Assert.False(File.Exists(ContinueFile));
        // The played time must survive the save and continue, equal when rounded to one decimal
        // place.
        Assert.Equal(played, Game._PlayedTime, 1);
        Assert.Equal("3/4", Ui._txtWaveNum.text);
        Assert.Equal("13/20", Ui._txtGateHPNum.text);
        Assert.Equal("55/100", Ui._txtMpNum.text);
        TowerAI back = Game._TowerMgr._mapPlacedTower.Values.Single();
        Assert.Equal(new Vector3(2f, 0f, 0f), back._Trans.position);
        Assert.Equal(eTowerType.Electronic, back._Base._RTTI);
        Assert.Equal(2, back._Base._Stat._Level);
        Assert.Equal(4, back._KillCount);
        // The object that carried the continue data is gone once the game is restored.
        Assert.Null(GameObject.Find(ContinueObject.s_CONTINUEOBJ_NAME));
        Run("press _btnSkip", "wait 0.1");                      // the third wave comes
        Assert.Equal(eGameStatus.RuningWave, Game._MonsterMgr._eGameState);
    }

    [Fact]
    public void NoKeepsPlaying()
    {
        Play();
        // NO closes the popup and writes nothing; Resume then lets the game run at normal speed.
        Run("press _btnPause", "press _btnSaveAndQuit", "press _btnNo");
        Assert.False(Ui._YesNoPopupScr._IsPopupShow);
        Assert.False(File.Exists(ContinueFile));
        Run("press _btnResume", "wait 1");
        Assert.Equal("Scene_GamePlay", Application.loadedLevelName);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void AGameOverLeavesNoContinueFileToResume()
    {
        Play();
        SaveAndQuit();
        Continue();                                             // continuing drops the file
        Game._MonsterMgr._CurrDefenceHP = 1;
        // With 1 gate HP left, the first Slime at the gate loses the game within the 15 s.
        Run("press _btnSkip", "wait 15");
        Assert.True(Ui._FailedScreen.IsOpen);
        Run("press _btnPause");                                 // no saving a lost game
        // After a lost game the pause menu does not open, so a lost game cannot be saved for
        // continuing.
        Assert.False(Ui._PauseUI.IsOpen);
        Run("press _btnFailedOK", "wait 3");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
        Assert.False(File.Exists(ContinueFile));
        // Back at the stage select there is no continue file, and the Continue button is hidden.
        Assert.False(GameObject.Find("_btnContinue").renderer.enabled);
    }
}
