/*
 * Plays stage 1-1 on Normal through the Host's commands and checks tower placement and kills. It
 * also checks the EXP, MP and gauge rewards, the level-up and the tower menu's Upgrade, Race
 * Change, Warp and Sell. Play writes the player's selection and level into the save before loading
 * Scene_GamePlay. The starting MP follows that level: 100 at level 1, 180 at 5 and 300 at 10, as
 * the asserts show. Towers are looked up again by position after a Race Change, since it leaves a
 * different tower object on the cell. Each test traces its costs through the player's MP.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Placing towers, their kills and the player's level-up, the tower menu; then their rules.
public class TowerTests : HostTest
{
    /// <summary>
    /// Each reads the game's static instances on every access, so it follows the scene that Play
    /// last loaded.
    /// </summary>
    static TowerManager Towers { get { return GameManager.s_Inst._TowerMgr; } }
    static cPlayerStat Stat { get { return GameManager.s_Inst._PlayerScript._Stat; } }
    static GamePlayUIManager Ui { get { return GamePlayUIManager.s_Inst; } }

    // The main menu has made the save: stage 1-1 Normal at this level, then the game.
    static void Play(int level)
    {
        ResourceData resource = MainUIManager.s_Inst._ResourceMgr;
        resource._XMLSave.UpdateSelectStageData(1, 1, eDIFFICULTY.Normal);
        resource._XMLSave.UpdateLevel(level, 0, 0);
        resource._XMLSave.SavePlayer(resource._LastVersionStr);
        // The scene is loaded directly, not through the stage select, so there is no Start delay
        // before the 0.1 s wait.
        EngineLoop.LoadScene("Scene_GamePlay");
        Run("wait 0.1");
    }

    static TowerAI TowerAt(float x, float z)
    {
        // Matches a placed tower within 0.01 of the point at height 0; SingleOrDefault returns
        // null when no tower is there and throws if two are.
        return Towers._mapPlacedTower.Values.SingleOrDefault(t => (t._Trans.position - new Vector3(x, 0f, z)).magnitude < 0.01f);
    }

    static TowerAI Place(string button, int x, int z)
    {
        // The 4 s wait comes before the lookup, so the tower is searched for only after placement
        // has had time to finish.
        Run("press " + button, "tap " + x + " " + z, "wait 4");
        return TowerAt(x, z);
    }

    static SaveEntity SavedPlayer()
    {
        SaveData data;
        Assert.True(GameSaveLoad.ReadXML(GameSaveLoad.s_SAVEDATA_FILENAME, out data));
        return data._Entity;
    }

    [Fact]
    public void PlacingOnAFreeCellCostsItsMpAndATakenCellIsRefused()
    {
        Play(1);
        // This is the button's cost text; one Electronic tower takes the 100 starting MP down to
        // 70 below.
        Assert.Equal("MP 30", Ui._txtPlaceElec.text);
        TowerAI tower = Place("_btnPlaceElec", 2, 0);
        Assert.Equal(eTowerType.Electronic, tower._Base._RTTI);
        Assert.Equal(LayerMask.NameToLayer("Tower"), tower.gameObject.layer);
        Assert.Equal(70, Stat._CurrMp);
        Assert.Equal(ePlayerState.Idle, Stat._eState);

        // A second tower on the taken cell at 2 0 is refused: there is still one tower and no
        // extra MP is spent.
        Run("press _btnPlaceWind", "tap 2 0", "wait 4");
        Assert.Single(Towers._mapPlacedTower);
        Assert.Equal(70, Stat._CurrMp);
        Assert.Equal(ePlayerState.PlaceMode, Stat._eState);   // still choosing a cell
        Run("press _btnPlaceWind");                           // the chosen button again ends place mode
        Assert.Equal(ePlayerState.Idle, Stat._eState);
    }

    [Fact]
    public void TowersKillMonstersForExpMpAndGaugeAndTheLevelUpGivesSpAndIsSaved()
    {
        Play(1);
        Place("_btnPlaceElec", 4, 1);
        Place("_btnPlaceElec", 4, -1);
        Place("_btnPlaceElec", 5, 0);
        // Three Electronic towers at 30 MP each leave 10 of the 100.
        Assert.Equal(10, Stat._CurrMp);
        Run("press _btnSkip", "wait 26");                     // wave 1: 4 Slime (5 EXP, 2 MP, 2 SG), 2 Goblin (8, 3, 3)
        Assert.Equal(6, GameManager.s_Inst._MonsterMgr._DeadMobCount);
        Assert.Equal(6, Towers._mapPlacedTower.Values.Sum(t => t._KillCount));
        Assert.Equal(2, Stat._PlayerLevel);                   // 36 EXP: 20 to level 2, 16 left
        Assert.Equal(16, Stat._CurrExp);
        // The level-up gives 1 SP. MP and gauge each gain 4×2 + 2×3 = 14.
        Assert.Equal(1, Stat._CurrSp);
        Assert.Equal(10 + 14, Stat._CurrMp);
        Assert.Equal(14, Stat._CurrSG);
        // Level and SP are already in the save file right after the wave.
        Assert.Equal(2, SavedPlayer()._Level);
        Assert.Equal(1, SavedPlayer()._CurSp);
    }

    [Fact]
    public void UpgradeRaceChangeWarpAndSellChangeTheTowerAndMpAsTheMenuShows()
    {
        Play(5);
        TowerAI tower = Place("_btnPlaceElec", 4, 0);
        Run("tap 4 0");
        // Upgrading this level 1 tower costs 40, and selling it would return 30.
        Assert.Equal("MP 40", Ui._txtUpgradeCost.text);
        Assert.Equal("MP 30", Ui._txtSellCost.text);
        Run("press _btnUpgrade");
        Assert.Equal(2, tower._Base._Stat._Level);
        // The 180 starting MP at level 5, less 30 for the tower and 40 for the upgrade.
        Assert.Equal(180 - 30 - 40, Stat._CurrMp);

        Run("press _btnSkip", "wait 23");                     // the level 2 tower kills 5 of wave 1, the last is away
        Assert.Equal(5, tower._KillCount);
        int mp = Stat._CurrMp;
        Run("tap 4 0");
        // Race Change to an Earth tower costs 60 and needs 5 kills, shown as kills over 5.
        Assert.Equal("Earth Tower Lv3 MP 60 Kill " + tower._KillCount + "/5", Ui._txtRaceChangeCost.text);
        Run("press _btnRaceChange");
        tower = TowerAt(4, 0);
        Assert.Equal(eTowerType.Earth, tower._Base._RTTI);
        Assert.Equal(3, tower._Base._Stat._Level);
        Assert.Equal(mp - 60, Stat._CurrMp);

        Run("tap 4 0");
        // The menu shows 2 warps for this level 3 tower; after one move, _WarpCount is 1.
        Assert.Equal("2", Ui._txtWarpCount.text);
        // Warp asks in a Yes/No popup before moving, and Yes moves the same tower object to the
        // new cell.
        Run("press _btnWarp", "tap 2 -3");
        Assert.True(Ui._YesNoPopupScr._IsPopupShow);
        Run("press _btnYes");
        Assert.Same(tower, TowerAt(2, -3));
        Assert.Equal(1, tower._Base._WarpCount);

        mp = Stat._CurrMp;
        Run("tap 2 -3");
        // Selling the level 3 Earth tower returns 80.
        Assert.Equal("MP 80", Ui._txtSellCost.text);
        Run("press _btnSell", "wait 0.5");
        Assert.Empty(Towers._mapPlacedTower);
        Assert.Equal(mp + 80, Stat._CurrMp);
    }

    [Fact]
    public void RulesMpKillsTopLevelWarpsLeftAndVolcanoOnlyOnAnObject()
    {
        Play(1);                                              // 100 MP
        TowerAI elec = Place("_btnPlaceElec", 2, 0);
        Place("_btnPlaceElec", -2, 0);
        Place("_btnPlaceElec", 0, 2);
        Run("press _btnPlaceFire");                           // 10 MP left: no place mode for 40
        Assert.Equal(ePlayerState.Idle, Stat._eState);
        // With 10 MP the upgrade is refused, so level and MP stay unchanged.
        Run("tap 2 0", "press _btnUpgrade");
        Assert.Equal(1, elec._Base._Stat._Level);
        Assert.Equal(10, Stat._CurrMp);
        Run("tap 2 0", "press _btnWarp", "tap 2 -3", "press _btnYes");
        Run("tap 2 -3");
        Assert.Equal("0", Ui._txtWarpCount.text);             // level 1 has one warp
        Run("press _btnWarp");
        // With no warps left, pressing Warp does not enter warp mode.
        Assert.False(Towers._IsTowerWarpMode);

        Play(10);                                             // 300 MP
        // A collider on the Object layer at -3 -3 gives the Volcano a cell it may warp onto.
        GameObject rock = new GameObject("Rock");
        rock.layer = LayerMask.NameToLayer("Object");
        rock.AddComponent<BoxCollider>().transform.position = new Vector3(-3f, 0f, -3f);
        elec = Place("_btnPlaceElec", 2, 0);
        // 30 for the tower plus 100 for its two upgrades make the 130 checked below.
        Run("tap 2 0", "press _btnUpgrade", "tap 2 0", "press _btnUpgrade");
        elec = TowerAt(2, 0);
        Run("tap 2 0");
        Assert.Equal("MAX", Ui._txtUpgradeCost.text);         // level 3 is the top
        Run("press _btnUpgrade");
        Assert.Equal(3, elec._Base._Stat._Level);
        Assert.Equal(300 - 130, Stat._CurrMp);

        // The Fire tower is placed for 40 and upgraded for 50, 90 in all, and Race Change with 0
        // of 5 kills is refused.
        TowerAI fire = Place("_btnPlaceFire", -2, 0);
        Run("tap -2 0", "press _btnUpgrade", "tap -2 0", "press _btnRaceChange");
        Assert.Equal(eTowerType.Fire, TowerAt(-2, 0)._Base._RTTI);   // 0 of 5 kills
        Assert.Equal(300 - 130 - 90, Stat._CurrMp);
        // Setting the kill count to 5 directly meets the Race Change requirement.
        fire._KillCount = 5;
        Run("tap -2 0", "press _btnRaceChange");
        TowerAI volcano = TowerAt(-2, 0);
        Assert.Equal(eTowerType.Volcano, volcano._Base._RTTI);

        Run("tap -2 0", "press _btnWarp", "tap 0 -3");         // Volcano: not on the ground
        Assert.False(Ui._YesNoPopupScr._IsPopupShow);
        Run("tap -3 -3");                                     // on the rock
        Assert.True(Ui._YesNoPopupScr._IsPopupShow);
        Run("press _btnYes");
        Assert.Same(volcano, TowerAt(-3, -3));

        Run("tap 2 0", "press _btnWarp", "tap -3 -3");        // the others: not on an Object
        Assert.False(Ui._YesNoPopupScr._IsPopupShow);
    }
}
