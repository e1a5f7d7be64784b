/*
 * Tests walking, the skill menu and its saved levels, the active skills, the monster information
 * panel, time scale, camera view and hold in Scene_GamePlay at stage 1-1 Normal. Play writes SP
 * and skill levels into the save, loads the scene and lets a second run. Taps name a ground x and
 * z, and Flat measures distance on the ground plane only. TwoHits and Walked step frames or time
 * and sample one monster to measure damage, the time between hits and speed.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

// Walking, the skill menu, active skills, monster information, speed and camera; then their rules.
public class SkillTests : HostTest
{
    static GamePlayUIManager Ui { get { return GamePlayUIManager.s_Inst; } }
    static Player Player { get { return GameManager.s_Inst._PlayerScript; } }
    static cPlayerStat Stat { get { return Player._Stat; } }
    static MonsterAI Mob(int id) { return GameManager.s_Inst._MonsterMgr._Monsters[id]; }

    // Stage 1-1 Normal at level 1 with the SP and skill levels (Insite, Might, Haste, HolyFreeze, Meteor, IceStone, Shuffle).
    static void Play(int sp, params int[] skills)
    {
        // Levels not given stay 0. More than seven would make CopyTo throw, since the array holds
        // seven.
        int[] lv = new int[7];
        skills.CopyTo(lv, 0);
        GameSaveLoad save = MainUIManager.s_Inst._ResourceMgr._XMLSave;
        save.UpdateSelectStageData(1, 1, eDIFFICULTY.Normal);
        // Level 1 with 0 Exp and the given SP.
        save.UpdateLevel(1, 0, sp);
        save.UpdateSkillData(lv[0], lv[1], lv[2], lv[3], lv[4], lv[5], lv[6]);
        save.SavePlayer(MainUIManager.s_Inst._ResourceMgr._LastVersionStr);
        EngineLoop.LoadScene("Scene_GamePlay");
        Run("wait 1");                                            // the camera settles behind the player
    }

    static string Tap(Vector3 pos)
    {
        // The invariant culture keeps the decimal point in the command text on any machine, so
        // "tap 1.5 2" is never written with a comma.
        return string.Format(CultureInfo.InvariantCulture, "tap {0} {1}", pos.x, pos.z);
    }

    static float Flat(Vector3 a, Vector3 b)
    {
        // Setting a's height to b's leaves only the horizontal distance.
        a.y = b.y;
        return (a - b).magnitude;
    }

    [Fact]
    public void ATapOnTheGroundWalksThePlayerThere()
    {
        Play(0);
        Run("tap 3 2");
        Assert.Equal(ePlayerState.Moveing, Stat._eState);
        // The pointer is shown while the player walks to the tapped spot and hidden once it is
        // idle within 0.5 of it.
        Assert.True(Player._PickingPointer.renderer.enabled);
        Run("wait 0.5");
        Assert.True(Player._Ani.IsPlaying("Move"));
        Run("wait 5");
        Assert.Equal(ePlayerState.Idle, Stat._eState);
        Assert.True(Flat(Player._Trans.position, new Vector3(3f, 0f, 2f)) <= 0.5f);
        Assert.False(Player._PickingPointer.renderer.enabled);
    }

    [Fact]
    public void SpBuysSkillLevelsUpToTheirMaximumTheLevelsAreSavedAndAppliedAtTheNextStart()
    {
        // With the menu moved, a button's local position differs from its world one, so the -60
        // check reads its place inside the menu.
        EngineLoop.SceneBuilder = name =>                           // the skill menu placed off the centre
        {
            Scenes.Build(name);
            if ("Scene_GamePlay" == name) GameObject.Find("SkillUI").transform.position = new Vector3(50f, 0f, 0f);
        };
        Play(17);
        // Haste pressed before any Insite level stays at 0.
        Run("press _btnSkillMenu", "press _btnHaste");          // Haste, Might and Holy Freeze wait for Insite
        Assert.Equal(0, Stat._HasteLv);
        foreach (string skill in new[] { "Insite", "Might", "Haste", "HolyFreeze", "Meteor", "IceStone" })
        {
            // Four presses per skill test the cap of 3. The 17 SP buy 3 + 3 + 3 + 3 + 3 + 2 = 17
            // levels, ending at 0, so the last Ice Stone press is refused.
            Run("press _btn" + skill, "press _btn" + skill, "press _btn" + skill, "press _btn" + skill);
        }
        Assert.Equal(new[] { 3, 3, 3, 3, 3, 2 }, new[] { Stat._InsiteLv, Stat._MightLv, Stat._HasteLv, Stat._HolyFreezeLv, Stat._MeteorLv, Stat._IceStoneLv });
        Assert.Equal(0, Stat._CurrSp);                            // the last Ice Stone level had no SP left
        Assert.Equal("3:MAX", Ui._SkillUI._txtInsiteLv.text);
        Assert.Equal(-60f, Ui._SkillUI._btnHaste.transform.localPosition.x);   // shown where the menu has it
        Assert.Equal("2", Ui._SkillUI._txtIceStoneLv.text);
        Assert.Equal(10f, Player._AuraScript.transform.localScale.x);   // Insite 3: radius 5
        Run("press _btnBack", "wait 0.5");
        Assert.False(Ui._SkillUI.IsOpen);
        // Meteor has a level and shows its use button; Shuffle is still at 0 and stays hidden.
        Assert.True(Ui._btnUseMeteor.Visible);
        Assert.False(Ui._btnUseShuffle.Visible);

        SaveData saved;
        Assert.True(GameSaveLoad.ReadXML(GameSaveLoad.s_SAVEDATA_FILENAME, out saved));
        Assert.Equal(new[] { 3, 3, 3, 3, 3, 2, 0 }, new[] { saved._Entity._SkillInsite, saved._Entity._SkillMight, saved._Entity._SkillHast,
            saved._Entity._SkillHolyFreeze, saved._Entity._SkillMeteor, saved._Entity._SkillIceStone, saved._Entity._SkillShuffle });

        // The reload reads the saved levels back. The level-3 rates are 0.3 and the aura's scale
        // is again 10 for radius 5.
        EngineLoop.LoadScene("Scene_GamePlay");
        Run("wait 1");
        Assert.Equal(new[] { 3, 2 }, new[] { Stat._InsiteLv, Stat._IceStoneLv });
        Assert.Equal(new[] { 5f, 0.3f, 0.3f, 0.3f }, new[] { Stat._AuraRange, Stat._MightRate, Stat._HasteRate, Stat._HolyFreezeRate });
        Assert.Equal(10f, Player._AuraScript.transform.localScale.x);
        Assert.Equal(new[] { true, false }, new[] { Ui._btnUseIceStone.Visible, Ui._btnUseShuffle.Visible });
        Run("tap 3 2", "wait 5");
        // The aura's flat distance to the player stays 0 after a walk.
        Assert.Equal(0f, Flat(Player._AuraScript.transform.position, Player._Trans.position), 3);   // the aura follows
    }

    [Fact]
    public void ActiveSkillsHitTheMonstersAroundTheTappedSpotSpendTheGaugeAndAreRefusedWithoutIt()
    {
        // Meteor, Ice Stone and Shuffle at level 1 with no SP.
        Play(0, 0, 0, 0, 0, 1, 1, 1);
        Run("press _btnSkip");
        Player._Trans.position = new Vector3(-3f, 0f, 2f);        // the first Slime's path in view
        Run("wait 2.1");                                          // one Slime on each way path, 8 apart
        // HP is raised to 1000 so that each skill's damage can be read exactly without killing the
        // Slimes.
        Mob(0)._CurrHP = Mob(1)._CurrHP = 1000f;

        // With a gauge of 0 the press is refused and the player stays idle.
        Run("press _btnUseShuffle");                              // no gauge
        Assert.Equal(ePlayerState.Idle, Stat._eState);

        Stat._CurrSG = 100;
        Run("press _btnUseShuffle", Tap(Mob(0)._Trans.position));
        Assert.Equal(ePlayerState.ActiveSkill, Stat._eState);
        Assert.False(Ui._btnUseMeteor.Visible);
        Assert.Equal("Skill", Player._UsingSkill._CurrAni.name);
        Run("wait 1.2");
        Assert.Equal(ePlayerState.Idle, Stat._eState);
        Assert.True(Ui._btnUseMeteor.Visible);
        // Shuffle did 30 to the tapped Slime only, since the other Slime 8 away kept 1000. Its
        // cost took the gauge from 100 to 80.
        Assert.Equal(new[] { 970f, 1000f }, new[] { Mob(0)._CurrHP, Mob(1)._CurrHP });
        Assert.True(Mob(0)._HoldEndTime > Time.time);             // Shuffle 1 holds 2 s
        Assert.Equal(80, Stat._CurrSG);

        Run("press _btnUseIceStone", Tap(Mob(0)._Trans.position), "wait 1.2");
        // Ice Stone did 50 (970 to 920), set the freeze rate and cost 30 (80 to 50).
        Assert.Equal(920f, Mob(0)._CurrHP);
        Assert.Equal(SkillIceStoneData.s_FREEZERATE, Mob(0)._FreezeRate);
        Assert.Equal(50, Stat._CurrSG);

        Run("press _btnUseMeteor", Tap(Mob(0)._Trans.position), "wait 1.2");
        // Meteor did 100 (920 to 820) and cost 30 (50 to 20). The 20 left are under its 30, so the
        // next press is refused.
        Assert.Equal(820f, Mob(0)._CurrHP);
        Assert.Equal(1000f, Mob(1)._CurrHP);
        Assert.Equal(20, Stat._CurrSG);
        Run("press _btnUseMeteor");                               // Meteor 1 needs 30
        Assert.Equal(ePlayerState.Idle, Stat._eState);
    }

    [Fact]
    public void ATappedMonsterShowsItsNameHpAndResistances()
    {
        Play(0);
        Run("press _btnSkip");
        Player._Trans.position = new Vector3(-3f, 0f, 2f);
        Run("wait 2");
        Mob(0).SetDamage(-1, 15f);
        Run(Tap(Mob(0)._Trans.position));
        Assert.Equal("Slime", Ui._MonsterInfoScr._txtName.text);
        // 15 damage from 40 HP leaves 25.
        Assert.Equal("HP 25 / 40", Ui._MonsterInfoScr._txtHp.text);
        Assert.Equal("Elec 0  Fire 10  Ice 20  Wind 0", Ui._MonsterInfoScr._txtResist.text);
        Assert.Same(Mob(0), GameManager.s_Inst._MonsterMgr._AppointTarget);
    }

    [Fact]
    public void TwoXAndThreeFingersChangeTheSpeedPinchZoomsViewAndHoldWork()
    {
        Play(0);
        Run("press _btn2X");
        Assert.Equal(2f, Time.timeScale);
        float start = Time.time;
        Run("three 1");
        // During the "three 1" command game time ran about 4 s, four times the real second; with
        // fingers off, the 2x speed set earlier returns.
        Assert.InRange(Time.time - start, 3.8f, 4.2f);            // 4x while three fingers rest
        Run("wait 0.1");
        Assert.Equal(2f, Time.timeScale);
        Run("press _btn2X");
        Assert.Equal(1f, Time.timeScale);

        Run("pinch 50");
        // A positive pinch narrows the field of view, and a larger negative one widens it past the
        // first value.
        Assert.Equal(35f, Camera.main.fieldOfView, 3);            // spread fingers: zoom in
        Run("pinch -100");
        Assert.Equal(55f, Camera.main.fieldOfView, 3);

        Run("press _btnView");
        Assert.Equal(GameCamera.s_ZOFFSET_TOPVIEW, GameCamera.s_ZOffset);
        Run("press _btnView");
        Assert.Equal(GameCamera.s_ZOFFSET_QUATERVIEW, GameCamera.s_ZOffset);

        Run("press _btnHold");
        Assert.True(Player._IsHold);
        Vector3 node = GameManager.s_Inst._CameraScript._CamNodeTrans.position;
        Vector3 player = Player._Trans.position;
        Run("drag 100 0");
        // While the player is held, a drag moves the camera node more than 0.5 to the left and
        // leaves the player where it stood.
        Assert.True(GameManager.s_Inst._CameraScript._CamNodeTrans.position.x < node.x - 0.5f);   // the camera moves, not the player
        Assert.Equal(player, Player._Trans.position);
        Run("press _btnHold");
        Assert.False(Player._IsHold);
    }

    [Fact]
    public void MightAndHasteOnlyInsideTheAura()
    {
        // Insite 1, Might 3 and Haste 3.
        Play(0, 1, 3, 3);                                         // aura radius 3, +30 % attack and attack speed
        Run("press _btnSkip");
        MonsterAI mob = Mob(0);
        mob._CurrHP = 10000f;
        // The monster is held, as Shuffle holds one, and its HP raised so that many hits can be
        // timed.
        mob.SetHold(100f);
        GameManager.s_Inst._TowerMgr.PlaceTower(eTowerType.Electronic, new Vector3(-8f, 0f, 1f));   // attack 10, once a second
        // Outside the aura the tower hits for 10 about once a second.
        float[] outside = TwoHits(mob);                          // the player at (0, -2) is far
        Assert.Equal(10f, outside[0], 3);
        Assert.InRange(outside[1], 0.96f, 1.04f);
        // The player is moved next to the tower, and the second lets the aura act before
        // measuring.
        Player._Trans.position = new Vector3(-7f, 0f, 0f);
        Run("wait 1");
        float[] inside = TwoHits(mob);
        Assert.Equal(13f, inside[0], 3);
        // Inside the aura the hit is 10 × 1.3 = 13, and the hits come 1 / 1.3 ≈ 0.77 s apart.
        Assert.InRange(inside[1], 1f / 1.3f - 0.04f, 1f / 1.3f + 0.04f);
    }

    // The HP lost by the first hit and the time between the first two hits.
    static float[] TwoHits(MonsterAI mob)
    {
        float hp = mob._CurrHP, loss = 0f, first = -1f;
        // The loop steps one frame at a time for up to 5 s of game time, and continue still runs
        // the Frame step. Fewer than two hits in that time give an empty array, so the caller's
        // index fails.
        for (float end = Time.time + 5f; Time.time < end; HostShell.Frame())
        {
            if (mob._CurrHP >= hp)
                continue;
            // The first drop records the loss and its time; the second drop returns that loss and
            // the time since.
            if (0f > first)
            {
                loss = hp - mob._CurrHP;
                first = Time.time;
            }
            else
            {
                return new[] { loss, Time.time - first };
            }
            // The baseline moves to the HP after each hit, so the next drop can be seen.
            hp = mob._CurrHP;
        }
        return new float[0];
    }

    [Fact]
    public void HolyFreezeSlowsMonstersInTheAuraAndAnIceStoneFreezeEnds()
    {
        // Insite 1, Holy Freeze 3 and Ice Stone 1.
        Play(0, 1, 0, 0, 3, 0, 1);                                // aura radius 3, Holy Freeze 30 %, Ice Stone 1
        Run("press _btnSkip");
        MonsterAI mob = Mob(0);                                   // Slime, 1.5 a second
        mob._CurrHP = 1000f;
        Player._Trans.position = new Vector3(-6f, 0f, 4f);
        Run("wait 0.3");
        // Inside the aura the Slime walks at 1.5 × 0.7 = 1.05 a second, checked to one decimal.
        Assert.Equal(1.5f * 0.7f, Walked(mob, 1f), 1);

        Stat._CurrSG = 100;
        Run("press _btnUseIceStone", Tap(mob._Trans.position), "wait 1.1");
        Assert.NotNull(mob._FreezeEffect);
        // With the player out of the aura, only the Ice Stone freeze slows the Slime.
        Player._Trans.position = new Vector3(0f, 0f, -2f);        // out of the aura
        Run("wait 0.5");
        Assert.Equal(1.5f / SkillIceStoneData.s_FREEZERATE, Walked(mob, 1f), 1);
        Run("wait 6.6");                                          // 8 s after the hit
        Assert.Null(mob._FreezeEffect);
        // Once the freeze effect is gone the Slime walks at its full 1.5 again.
        Assert.Equal(1.5f, Walked(mob, 1f), 1);
    }

    static float Walked(MonsterAI mob, float seconds)
    {
        Vector3 from = mob._Trans.position;
        // The invariant culture keeps the decimal point in the wait command.
        Run("wait " + seconds.ToString(CultureInfo.InvariantCulture));
        return Flat(mob._Trans.position, from);
    }
}
