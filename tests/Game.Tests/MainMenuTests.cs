/*
 * Tests Scene_Main, which HostTest's constructor has already started on a fresh save folder.
 * Buttons are pressed with Host commands, and the results are read back from disk by newly built
 * VersionData, GameSaveLoad and GameData objects, not by the running game's. Restart starts the
 * Host again on the same folder, so the files written so far are what the next start reads.
 * BuildOnlyMain replaces the scene builder, letting a test see which scene is loaded without
 * building it.
 */
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

// Scene_Main through the Host's commands; the save is read back from the files.
public class MainMenuTests : HostTest
{
    static SaveEntity Saved()
    {
        VersionData version = new VersionData();
        version.Initialize();
        GameSaveLoad save = new GameSaveLoad();
        save.Initialize(version);
        // A save that cannot be read fails the test here.
        Assert.True(save.LoadXML());
        return save._SaveData._Entity;
    }

    static string SavedVersion()
    {
        VersionData version = new VersionData();
        version.Initialize();
        Assert.True(version.LoadXML());
        return version._Ver._Version;
    }

    static GameDataDataSetEntity Data()
    {
        GameData data = new GameData();
        data.Load();
        return data.Get(0);
    }

    static int Int(string text)
    {
        // The table holds numbers as text. Parsing with the invariant culture and then truncating
        // gives the same int on any machine, for example "1" or "1.0" both give 1.
        return (int)double.Parse(text, CultureInfo.InvariantCulture);
    }

    void Restart()
    {
        HostShell.Start(_SaveFolder);
    }

    // The other scenes are other tests' subject: here only their loading is checked, so none is built.
    static void BuildOnlyMain()
    {
        // For any other name the scene is left empty, while Application.loadedLevelName still
        // reports it as loaded.
        EngineLoop.SceneBuilder = name => { if ("Scene_Main" == name) Scenes.Build(name); };
    }

    [Fact]
    public void FirstStartWritesTheSaveFromGameData()
    {
        Assert.Equal(3, Directory.GetFiles(_SaveFolder).Length);
        Assert.Equal(Data().cVersion, SavedVersion());
        Assert.Equal(Int(Data().cStartLevel), Saved()._Level);
        Assert.Equal(Int(Data().cStartExp), Saved()._CurExp);
        Assert.Equal(Int(Data().cLanguageDefault), Saved()._Language);
    }

    [Fact]
    public void StartAfterAVersionChangeUpgradesTheSave()
    {
        GameSaveLoad save = MainUIManager.s_Inst._ResourceMgr._XMLSave;
        // The level is changed and saved under an old version string. After the restart the
        // version file holds GameData's version while level 7 is kept.
        save._SaveData._Entity._Level = 7;
        save.SavePlayer("0.0.old");
        Restart();
        Assert.Equal(Data().cVersion, SavedVersion());
        Assert.Equal(7, Saved()._Level);
    }

    [Fact]
    public void PlayLoadsTheStageSelectAfterHalfASecond()
    {
        BuildOnlyMain();
        // After 0.3 s the main scene is still shown, and after 0.6 s the stage select is loaded,
        // so the load falls between the two.
        Run("press _btnPlay", "wait 0.3");
        Assert.Equal("Scene_Main", Application.loadedLevelName);
        Run("wait 0.3");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
    }

    [Fact]
    public void ResetAsksThenYesWritesAFreshSaveAndNoKeepsIt()
    {
        // Mute is toggled first so that a kept save and a fresh one can be told apart. NO keeps
        // _IsMute true; YES writes a fresh save with it false and resets the toggle on screen.
        Run("press _tglMute", "press _btnResetData");
        Assert.Contains("All Save Data Will Lost Continue?", GUI.Texts);
        // The gui command clicks the OnGUI button with that label, and GUI.Texts lists what the
        // last frame drew.
        Run("gui NO");
        Assert.True(Saved()._IsMute);
        Run("press _btnResetData", "gui YES");
        Assert.False(Saved()._IsMute);
        Assert.False(GameObject.Find("_tglMute").GetComponent<Toggle2D>().val);
    }

    [Fact]
    public void HomeLinkOpensItsUrl()
    {
        Run("press _btnHomeLink");
        Assert.Equal("http://studio.example", Application.OpenedURL);
    }

    [Fact]
    public void HowToPlayLoadsTheTutorial()
    {
        BuildOnlyMain();
        Run("press _btnHowtoPlay");
        Assert.Equal("Scene_Tutorial", Application.loadedLevelName);
    }

    [Fact]
    public void MuteToggleMutesAndIsSaved()
    {
        Run("press _tglMute");
        Assert.True(SoundManager.s_Inst._IsMute);
        Assert.True(Saved()._IsMute);
        Run("press _tglMute");
        Assert.False(Saved()._IsMute);
    }

    [Fact]
    public void LanguageToggleIsSaved()
    {
        int before = Saved()._Language;
        Run("press _tglLang");
        // The language is 0 or 1, so 1 - before is the flipped value. After the restart the toggle
        // is on exactly when the saved language is Korea.
        Assert.Equal(1 - before, Saved()._Language);
        Restart();
        Assert.Equal(1 - before == (int)eLanguage.Korea, GameObject.Find("_tglLang").GetComponent<Toggle2D>().val);
    }

    [Fact]
    public void EscapeAsksToQuitNoResumesYesQuits()
    {
        Run("key escape");
        Assert.Contains("Quit Application?", GUI.Texts);
        // The quit prompt stops time. NO gives 1 again and the prompt is gone a frame later; a
        // second escape with YES asks the application to quit.
        Assert.Equal(0f, Time.timeScale);
        Run("gui NO", "wait 0.1");
        Assert.DoesNotContain("Quit Application?", GUI.Texts);
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Application.QuitRequested);
        Run("key escape", "gui YES");
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void ABrokenSaveIsReportedAndABrokenVersionFileStartsAfresh()
    {
        File.WriteAllText(Path.Combine(_SaveFolder, GameSaveLoad.s_SAVEDATA_FILENAME), "broken");
        // The errors are cleared first, so only this start's errors are searched for the save
        // file's name.
        Debug.Errors.Clear();
        Restart();
        Assert.Contains(Debug.Errors, e => e.Contains(GameSaveLoad.s_SAVEDATA_FILENAME));
        File.WriteAllText(Path.Combine(_SaveFolder, VersionData.s_VERSION_FILENAME), "broken");
        Restart();
        // After a broken version file, the save reads back with GameData's start level.
        Assert.Equal(Int(Data().cStartLevel), Saved()._Level);
    }

    [Fact]
    public void ADisabledOrInvisibleButtonSendsNothing()
    {
        Button2D button = GameObject.Find("_btnHomeLink").GetComponent<Button2D>();
        // The first press comes while the button is disabled and the second while it is invisible.
        // OpenedURL stays null through both, and only the visible, enabled press sets it.
        button.Disable();
        Run("press _btnHomeLink");
        button.Enable();
        button.Visible = false;
        Run("press _btnHomeLink");
        Assert.Null(Application.OpenedURL);
        button.Visible = true;
        Run("press _btnHomeLink");
        Assert.NotNull(Application.OpenedURL);
    }
}
