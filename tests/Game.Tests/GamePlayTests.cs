/*
 * Drives Scene_GamePlay through the Host. Each test writes a stage and level into the save through
 * the main menu's save object, loads the scene, advances game time with wait commands and presses
 * buttons, then checks the UI texts, the MonsterManager state and the files on disk. Mobs, Ui and
 * Stat read the singletons again at each use instead of keeping a copy. RankThresholds alone calls
 * a static method without loading a scene.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

// Scene_GamePlay: a stage starts, its waves come and walk to the gate, clear and fail; then their rules.
public class GamePlayTests : HostTest
{
    static MonsterManager Mobs { get { return GameManager.s_Inst._MonsterMgr; } }
    static GamePlayUIManager Ui { get { return GamePlayUIManager.s_Inst; } }
    static cPlayerStat Stat { get { return GameManager.s_Inst._PlayerScript._Stat; } }

    // The main menu has made the save: choose stage 1-1 with the difficulty and level there, then open the game.
    static void Play(eDIFFICULTY difficulty, int level)
    {
        ResourceData resource = MainUIManager.s_Inst._ResourceMgr;
        resource._XMLSave.UpdateSelectStageData(1, 1, difficulty);
        resource._XMLSave.UpdateLevel(level, 0, 0);
        // The choice is written to the file before LoadScene. The StageStarts asserts show that
        // the game then opens with this level and difficulty.
        resource._XMLSave.SavePlayer(resource._LastVersionStr);
        EngineLoop.LoadScene("Scene_GamePlay");
        // A short wait lets the new scene run its first frames before any test reads it.
        Run("wait 0.1");
    }

    static SaveEntity SavedPlayer()
    {
        SaveData data;
        // A failed read fails the test here instead of going on with an unread entity.
        Assert.True(GameSaveLoad.ReadXML(GameSaveLoad.s_SAVEDATA_FILENAME, out data));
        return data._Entity;
    }

    static void KillAll()
    {
        // The values are copied to a list first, so the loop does not enumerate the dictionary
        // while SetDamage acts on its monsters. The damage is far above any HP these tests use.
        foreach (MonsterAI mob in Mobs._Monsters.Values.ToList())
        {
            mob.SetDamage(-1, 100000f);
        }
    }

    // Also on a device whose numbers have a decimal comma: the tables still read with their decimal points.
    [Theory]
    [InlineData("")]
    [InlineData("de-DE")]
    public void StageStartsWithSavedLevelGateHpAndWavesThenFirstWaveAfter40s(string culture)
    {
        // An empty name gives the invariant culture, and de-DE writes decimals with a comma. The
        // finally puts the old culture back even when an assert throws, so later tests in the
        // process keep it.
        CultureInfo before = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo(culture);
        try { StageStarts(); } finally { CultureInfo.CurrentCulture = before; }
    }

    static void StageStarts()
    {
        Play(eDIFFICULTY.Hard, 3);
        Assert.Equal("3", Ui._txtLevelNum.text);
        Assert.Equal("140/140", Ui._txtMpNum.text);          // PlayerTable level 3
        Assert.Equal("15/15", Ui._txtGateHPNum.text);        // StageList HardGateHP
        int hardWaves = GameManager.s_Inst._Resource._XMLWaveList_Hard.GetArray().Count(w => "1" == w.cEpisode && "1" == w.cStage);
        Assert.Equal("1/" + hardWaves, Ui._txtWaveNum.text);
        Assert.Equal(hardWaves, Mobs._Waves.Count);
        Assert.Equal("40", Ui._txtNextWaveTime.text);

        // The first wave's countdown is 40 s. After 39 s no monster is out; 1.5 s more passes 40,
        // so exactly one Slime has come.
        Run("wait 39");
        Assert.Empty(Mobs._Monsters);
        Run("wait 1.5");
        Assert.Single(Mobs._Monsters);
        Assert.Equal(40f * 1.5f, Mobs._Monsters[0]._MaxHP);  // Slime HP times the Hard wave's HPFactor
        Assert.Equal(1.5f * 1.1f, Mobs._Monsters[0]._Speed); // Slime Speed times its SpeedFactor
        // These fractional table values are checked under both cultures.
        Assert.Equal(0.1f, Stat._SkillHasteList[0].SpeedRate);
        Assert.Equal(3.5f, GameManager.s_Inst._TowerMgr.GetTowerStat(eTowerType.Fire, 0)._Range);
    }

    [Fact]
    public void SkipStartsTheFirstWave()
    {
        Play(eDIFFICULTY.Normal, 1);
        // Skip starts the wave at once instead of after the 40 s countdown.
        Run("press _btnSkip");
        Assert.Equal(eGameStatus.RuningWave, Mobs._eGameState);
        Assert.Single(Mobs._Monsters);
        Assert.Equal(4, Mobs._Waves.Count);                   // the rows of the other stages are left out
        Assert.True(4 < GameManager.s_Inst._Resource._XMLWaveList.GetSize());
    }

    [Fact]
    public void WaveMonstersComeBySetWalkToTheGateAndTheNextWaveComes15sLaterWithItsMusic()
    {
        Play(eDIFFICULTY.Normal, 1);
        Run("press _btnSkip");                                // wave 1: 4 Slime every 2 s, then 2 Goblin every 3 s
        Assert.Equal("Sound/BGM/Normal", SoundManager.s_Inst._CurrBGM);
        // The spawn times trace as follows: a Slime at 0 s and one every 2 s. After 1.9 s there is
        // one, after 3.9 s two, and after 8.1 s the four Slimes from 0, 2, 4 and 6 s plus the
        // first Goblin.
        Run("wait 1.9");
        Assert.Single(Mobs._Monsters);
        Run("wait 2");
        Assert.Equal(2, Mobs._Monsters.Count);
        Run("wait 4.2");
        Assert.Equal(new[] { "Slime", "Slime", "Slime", "Slime", "Goblin" }, Mobs._Monsters.Values.Select(m => m._Data.cNameE));
        MonsterAI first = Mobs._Monsters[0];
        Assert.NotEqual(first._Way, Mobs._Monsters[1]._Way);  // the two way paths in turn
        // At 11.2 s the second Goblin (3 s after the first) is out, so the wave has finished
        // spawning and the 15 s wait for the next wave shows.
        Run("wait 3.1");
        Assert.Equal(eGameStatus.WaitNext, Mobs._eGameState);
        Assert.Equal("15", Ui._txtNextWaveTime.text);

        Run("wait 1");                                        // the first Slime has reached the gate (Att 1)
        Assert.False(Mobs._Monsters.ContainsKey(0));
        Assert.Equal("19/20", Ui._txtGateHPNum.text);

        // That is 1 + 14 = 15 s after the wait began, so the second wave starts.
        Run("wait 14");
        Assert.Equal(eGameStatus.RuningWave, Mobs._eGameState);
        Assert.Equal("2/4", Ui._txtWaveNum.text);
        Assert.Equal("Sound/BGM/Speed", SoundManager.s_Inst._CurrBGM);   // GameData Speedwave = 1
    }

    [Fact]
    public void AllWavesOverAndNoMonsterLeftShowsTheClearRankAndSavesIt()
    {
        Play(eDIFFICULTY.Normal, 1);
        // The loop forces the waves and kills every monster on each frame until the game ends. The
        // Time.time bound stops a game that never ends, so the test fails at the asserts instead
        // of hanging.
        while (eGameStatus.EndGame != Mobs._eGameState && Time.time < 200f)
        {
            Mobs.ForceStartGame();
            KillAll();
            HostShell.Frame();
        }
        Assert.True(Ui._ClearScreen.IsOpen);
        // No gate HP was lost here, which matches the S of GetClearRank(20, 20, 0).
        Assert.Equal("S", Ui._txtRankNum.text);

        SaveRankData ranks;
        Assert.True(GameSaveLoad.ReadXML(GameSaveLoad.s_SAVERANKDATA_FILENAME, out ranks));
        SaveRankStageEntity clear = ranks._Entity._Clears.Single();
        Assert.Equal((int)eRANK.S, clear._Rank);
        Assert.True(30f < clear._ClearTime);
        Run("press _btnClearOK", "wait 0.1");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
    }

    [Fact]
    public void GateHpZeroShowsTheFailedScreen()
    {
        Play(eDIFFICULTY.Normal, 1);
        // With 1 gate HP left, the first Slime that reaches the gate ends the game. In the wave
        // test that happened about 12 s after Skip, inside the 15 s waited here.
        Mobs._CurrDefenceHP = 1;
        Run("press _btnSkip", "wait 15");
        Assert.Equal(eGameStatus.EndGame, Mobs._eGameState);
        Assert.True(Ui._FailedScreen.IsOpen);
        Assert.False(Ui._ClearScreen.IsOpen);
        Run("press _btnFailedOK", "wait 0.1");
        Assert.Equal("Scene_StageSelect", Application.loadedLevelName);
    }

    [Fact]
    public void RankThresholds()
    {
        // Each pair of calls pins one boundary, all with a first argument of 20. 20 and 0 give S;
        // 19 and 1 or 16 and 3 give A; 15 and 4 give B; 4 and 9 give C; 3 and 9 give D.
        Assert.Equal(eRANK.S, GamePlayUIManager.GetClearRank(20, 20, 0));
        Assert.Equal(eRANK.A, GamePlayUIManager.GetClearRank(20, 19, 1));
        Assert.Equal(eRANK.A, GamePlayUIManager.GetClearRank(20, 16, 3));
        Assert.Equal(eRANK.B, GamePlayUIManager.GetClearRank(20, 15, 4));
        Assert.Equal(eRANK.C, GamePlayUIManager.GetClearRank(20, 4, 9));
        Assert.Equal(eRANK.D, GamePlayUIManager.GetClearRank(20, 3, 9));
    }

    [Fact]
    public void DamageIsReducedByTheResistanceOfItsElement()
    {
        Play(eDIFFICULTY.Normal, 1);
        Run("press _btnSkip");
        MonsterAI slime = Mobs._Monsters[0];                   // HP 40, Fire 10 %, Ice 20 %, Elec 0 %
        slime.SetDamage(-1, 10f, eTowerType.Fire);
        slime.SetDamage(-1, 10f, eTowerType.Ice);
        slime.SetDamage(-1, 10f, eTowerType.Electronic);
        slime.SetDamage(-1, 10f);
        // Traced: Fire 10 at 10 % resistance takes 9, Ice 10 at 20 % takes 8, Electronic at 0 %
        // takes 10, and the hit with no element takes 10. That leaves 40 - 37 = 3 HP.
        Assert.Equal(40f - 9f - 8f - 10f - 10f, slime._CurrHP, 3);
        // 10 damage at Ice's 20 % is 8, which is more than the 3 HP left, so the Slime dies and
        // its Exp is added.
        slime.SetDamage(7, 10f, eTowerType.Water);             // race-changed Ice: Ice resistance
        Assert.Equal(eMonsterState.Deaded, slime._eState);
        Assert.Equal(5, Stat._CurrExp);                        // MonsterList Slime Exp
        // The dead monster leaves the dictionary only about a second later, and then it is
        // counted.
        Run("wait 1.1");
        Assert.False(Mobs._Monsters.ContainsKey(0));
        Assert.Equal(1, Mobs._DeadMobCount);
    }

    [Fact]
    public void LevelExpAndSpAreSavedEveryMinute()
    {
        Play(eDIFFICULTY.Normal, 2);
        Stat._CurrExp = 7;
        Stat._CurrSp = 3;
        // After 30 s the file still holds the start values. By 61 s the minute's save has run and
        // written level 2 with the Exp and SP set above.
        Run("wait 30");
        Assert.Equal(0, SavedPlayer()._CurExp);
        Run("wait 31");
        SaveEntity saved = SavedPlayer();
        Assert.Equal(new[] { 2, 7, 3 }, new[] { saved._Level, saved._CurExp, saved._CurSp });
    }
}
