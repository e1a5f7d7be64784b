/*
 * Opens Scene_Tutorial from the main menu before each test and checks its tabs, picture sequences,
 * Quit, language and player movement through the Host's commands. Shown reads an object's renderer
 * visibility, Picture reads a numbered image under ImageGroup7, and Text reads a TextMesh.
 */
using UnityEngine;
using Xunit;

// Scene_Tutorial through the Host's commands.
public class TutorialTests : HostTest
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each one starts from a freshly opened
    /// tutorial.
    /// </summary>
    public TutorialTests()
    {
        Run("press _btnHowtoPlay", "wait 0.5");
    }

    static bool Shown(string name)
    {
        return GameObject.Find(name).renderer.enabled;
    }

    static bool Picture(string name)
    {
        return GameObject.Find("ImageGroup7").transform.Find(name).renderer.enabled;
    }

    static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<TextMesh>().text;
    }

    [Fact]
    public void ATabShowsItsExplanationAndATapHidesIt()
    {
        Assert.False(Shown("Explane1"));
        Run("press _btn1WaveInfo");
        Assert.True(Shown("Explane1"));
        Assert.True(Shown("TabMsg"));
        Assert.False(Shown("TabNumMsg"));
        Assert.False(Shown("_btnQuit"));
        // After half a second, a tap anywhere hides the explanation and brings back the
        // numbered-tab message and Quit.
        Run("wait 0.5", "tap 0 0");
        Assert.False(Shown("Explane1"));
        Assert.False(Shown("TabMsg"));
        Assert.True(Shown("TabNumMsg"));
        Assert.True(Shown("_btnQuit"));
    }

    [Fact]
    public void APictureTabStepsThroughItsPicturesAndEnds()
    {
        // Tab 7 shows pictures 1, 2 and 3, one per tap; the tap after picture 3 closes the
        // sequence and leaves the mode at None.
        Run("press _btn7PlaceIcon");
        Assert.True(Picture("1"));
        Run("wait 0.5", "tap 0 0");
        Assert.False(Picture("1"));
        Assert.True(Picture("2"));
        Run("tap 0 0");
        Assert.True(Picture("3"));
        Assert.True(Shown("TabMsg"));
        Run("tap 0 0");
        Assert.False(Picture("3"));
        Assert.False(Shown("TabMsg"));
        Assert.Equal(eTUTORIAL_MODE.None, GameObject.Find("TabSequence").GetComponent<TabSequenceUI>()._eMode);
    }

    [Fact]
    public void QuitReturnsToTheMainMenuAfterHalfASecond()
    {
        // Quit loads Scene_Main after more than 0.3 s and within 0.6 s.
        Run("press _btnQuit", "wait 0.3");
        Assert.Equal("Scene_Tutorial", Application.loadedLevelName);
        Run("wait 0.3");
        Assert.Equal("Scene_Main", Application.loadedLevelName);
    }

    [Fact]
    public void TheTextsFollowTheSavedLanguage()
    {
        Assert.Equal("Tap a numbered tab to see its explanation.", Text("TabNumMsg"));
        // _tglLang in the main menu switches the saved language, so the reopened tutorial shows
        // its Korean texts.
        Run("press _btnQuit", "wait 0.6", "press _tglLang", "press _btnHowtoPlay", "wait 0.5");
        Assert.Equal("번호 탭을 눌러 설명을 보세요.", Text("TabNumMsg"));
        Assert.Equal("화면을 터치하면 계속합니다.", Text("TabMsg"));
    }

    [Fact]
    public void ATapOnTheGroundWalksThePlayer()
    {
        // After 3 s the player must stand within 0.5 of the tapped point on the ground plane.
        Run("tap 3 2", "wait 3");
        Vector3 position = GameObject.Find("Player").transform.position;
        Assert.True(Vector3.Distance(new Vector3(3f, 0f, 2f), position) <= 0.5f, position.ToString());
    }

    [Fact]
    public void NoOtherTabOpensWhileOneIsShown()
    {
        // The press on tab 3 only closes tab 1, as a tap would; a second press after 0.5 s opens
        // tab 3.
        Run("press _btn1WaveInfo", "wait 0.5", "press _btn3CamMode");
        Assert.False(Shown("Explane3"));
        Assert.False(Shown("Explane1"));
        Run("wait 0.5", "press _btn3CamMode");
        Assert.True(Shown("Explane3"));
    }
}
