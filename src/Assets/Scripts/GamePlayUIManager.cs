/*
 * Drives the in-game UI of one play scene through a static instance. This covers the HUD readouts,
 * the clear and failed screens, the tower placement buttons and per-tower menu, the active skill
 * buttons, the speed, camera and hold toggles, and the pause screen. Start wires each part's
 * button listeners. Update refreshes the HUD from GameManager, the player's stat and
 * MonsterManager each frame, and closes the tower menu after a delay. Most press handlers return
 * early while the yes/no popup is shown, then forward to GameManager, Player or TowerManager. Game
 * speed lives in both GameManager._GameSpeed and Time.timeScale, and the speed, pause and
 * scene-exit handlers set the two together.
 */
using UnityEngine;

// 게임 플레이 화면의 UI 관리
// 파트마다 #region 하나 : Base / HUD / Clear / Failed, Tower Place / Tower Menu, Skill / Speed / View / Hold, Pause
public class GamePlayUIManager : Screen2DManager
{
    /// <summary>
    /// Set by the constructor and cleared in OnDestroy; other code reaches this UI through it.
    /// </summary>
    public static GamePlayUIManager s_Inst = null;
    /// <summary>
    /// Delay in real seconds before a tower menu closes after one of its buttons is pressed.
    /// </summary>
    public static float s_MenuCloseInterval = 0.3f;

    public YesNoPopup       _YesNoPopupScr;
    public Camera2D         _2DCam;
    public MonsterInfoUI    _MonsterInfoScr;

    GamePlayUIManager()
    {
        s_Inst = this;
    }

    public void OnDestroy()
    {
        s_Inst = null;
    }

    public void Start()
    {
        // Launch runs before the parts wire their listeners; InitTowerUI ends by closing the tower
        // menu so the scene starts with it shut.
        Launch();

        InitHUD();
        InitTowerUI();
        InitSkillUI();
        InitPauseUI();
    }

    public void Update()
    {
        UpdateHUD();
        UpdateTowerUI();
    }

    #region Base / HUD / Clear / Failed
    // ==============
    // clear rank : S 는 지나간 몬스터 없음, 나머지는 남은 성문 HP 비율
    // ==============
    public static float s_RANK_A_HPRATE = 0.8f;
    /// <summary>
    /// Fractions of gate HP checked from A downward in GetClearRank; a value equal to a threshold
    /// earns that rank.
    /// </summary>
    public static float s_RANK_B_HPRATE = 0.5f;
    public static float s_RANK_C_HPRATE = 0.2f;

    public static string s_STAGESELECT_SCENE = "Scene_StageSelect";

    // ==============
    // HUD : 글자(txtWave 등, TextGame.xml)와 값
    // ==============
    public TextMesh _txtWaveNum;
    public TextMesh _txtNextWaveTime;
    public TextMesh _txtGateHPNum;
    public TextMesh _txtLevelNum;
    public TextMesh _txtExpNum;
    public TextMesh _txtMpNum;
    public TextMesh _txtSpNum;
    public TextMesh _txtSGNum;
    public Button2D _btnSkip;

    // ==============
    // clear / failed screen
    // ==============
    public Screen2D _ClearScreen;
    public TextMesh _txtRankNum;
    public Button2D _btnClearOK;
    public Screen2D _FailedScreen;
    public Button2D _btnFailedOK;

    public PauseUI _PauseUI;                // 일시정지 화면 (열고 닫기는 Pause 파트)
    public eLanguage _eLanguage;            // 지금 언어 (몬스터 이름 등)

    void InitHUD()
    {
        _btnSkip.AddEventListener("press", OnSkip);
        _btnClearOK.AddEventListener("press", OnBackToStageSelect);
        _btnFailedOK.AddEventListener("press", OnBackToStageSelect);

        // 끝날때까지 숨김
        cUtility.EnableRender(_ClearScreen.transform, false);
        cUtility.EnableRender(_FailedScreen.transform, false);
    }

    void UpdateHUD()
    {
        GameManager GameMgr = GameManager.s_Inst;
        // The HUD is left untouched until the game manager, player and stat exist.
        if (null == GameMgr || null == GameMgr._PlayerScript || null == GameMgr._PlayerScript._Stat)
            return;

        cPlayerStat Stat = GameMgr._PlayerScript._Stat;
        _txtLevelNum.text = Stat._PlayerLevel.ToString();
        _txtExpNum.text = Stat._CurrExp.ToString() + "/" + Stat._NextLevelExp.ToString();
        _txtMpNum.text = Stat._CurrMp.ToString() + "/" + Stat._MaxMp.ToString();
        _txtSpNum.text = Stat._CurrSp.ToString();
        _txtSGNum.text = Stat._CurrSG.ToString() + "/" + Stat._CurrMaxSG.ToString();

        MonsterManager MonsterMgr = GameMgr._MonsterMgr;
        if (null == MonsterMgr)
            return;

        int WaveCount = MonsterMgr._Waves.Count;
        // The wave index is shown one-based and clamped: with 5 waves, index 4 shows "5/5" and
        // index 5 still shows "5/5".
        _txtWaveNum.text = Mathf.Min(MonsterMgr._CurrentWave + 1, WaveCount).ToString() + "/" + WaveCount.ToString();

        _txtNextWaveTime.text = string.Empty;
        // The countdown is shown only while waiting to start or between waves; Ceil turns 2.3 s
        // left into "3".
        if (eGameStatus.WaitStart == MonsterMgr._eGameState || eGameStatus.WaitNext == MonsterMgr._eGameState)
            _txtNextWaveTime.text = ((int)Mathf.Ceil(MonsterMgr._NextWaveStartTime - Time.time)).ToString();

        // Negative gate HP is shown as 0.
        _txtGateHPNum.text = Mathf.Max(0, MonsterMgr._CurrDefenceHP).ToString() + "/" + MonsterMgr._MaxDefenceHP.ToString();
    }

    public void SetMuteOption(bool bMute)
    {
        _PauseUI._tglMute.SetVal(bMute);
    }

    public void SetLanguageOption(eLanguage Lang)
    {
        _eLanguage = Lang;
    }

    // 테이블과 세이브에서 오는 UI 값 : 타워 설치 버튼의 MP 비용, 배운 액티브 스킬 버튼
    public void InitXMLData()
    {
        // Refreshes the placement MP cost labels and shows the buttons of the active skills
        // already learned.
        OnTowerPlaceMode();
        ShowActiveSkillButtons(true);
    }

    // false : 터치가 버튼 위에 있음 (게임 입력 안함)
    public bool UIHitTest()
    {
        // With no touch there is nothing for a button to block, so game input is allowed.
        if (0 >= cUtility.GetTouchCnt())
            return true;

        Ray HitRay = _2DCam.gameObject.camera.ScreenPointToRay(cUtility.GetTouchPos(0));
        RaycastHit HitInfo;
        // Only colliders on the "UI" layer hit by the 2D UI camera count, and only a Button2D or
        // Toggle2D blocks the touch; other UI elements let it through.
        if (Physics.Raycast(HitRay, out HitInfo, Element2D.s_HITTEST_DISTANCE, 1 << LayerMask.NameToLayer("UI")))
        {
            if (null != HitInfo.transform.GetComponent<Button2D>() || null != HitInfo.transform.GetComponent<Toggle2D>())
                return false;
        }
        return true;
    }

    protected void OnSkip(Event2D e)
    {
        if (_YesNoPopupScr._IsPopupShow || null == GameManager.s_Inst._MonsterMgr)
            return;

        GameManager.s_Inst._MonsterMgr.ForceStartGame();
    }

    public static eRANK GetClearRank(int MaxHP, int CurrHP, int PassMobCount)
    {
        // S needs no passed monsters at all, whatever the HP. Otherwise, for example, MaxHP 100
        // and CurrHP 60 give 0.6, which is below 0.8 and at least 0.5, so B.
        if (0 >= PassMobCount)
            return eRANK.S;

        float HPRate = (float)CurrHP / (float)MaxHP;
        if (s_RANK_A_HPRATE <= HPRate)
            return eRANK.A;
        if (s_RANK_B_HPRATE <= HPRate)
            return eRANK.B;
        if (s_RANK_C_HPRATE <= HPRate)
            return eRANK.C;
        return eRANK.D;
    }

    // 모든 웨이브 끝 : 등급을 정하고 (GameManager 가 이어서 저장) 클리어 화면
    public void OnGameClearNFY(int MaxHP, int CurrHP, int DeadMobCount, int PassMobCount)
    {
        eRANK Rank = GetClearRank(MaxHP, CurrHP, PassMobCount);
        // Stored on MonsterManager as an int so that GameManager can save it.
        GameManager.s_Inst._MonsterMgr._ClearRank = (int)Rank;

        _txtRankNum.text = Rank.ToString();
        cUtility.EnableRender(_ClearScreen.transform, true);
        _ClearScreen.Open();
    }

    public void OnGameFailedNFY()
    {
        cUtility.EnableRender(_FailedScreen.transform, true);
        _FailedScreen.Open();
    }

    protected void OnBackToStageSelect(Event2D e)
    {
        // Time.timeScale is global and survives a scene load, so both speeds go back to 1 before
        // leaving; otherwise a paused or 2x speed would carry over.
        Time.timeScale = 1.0f;
        GameManager.s_Inst._GameSpeed = 1.0f;
        Application.LoadLevel(s_STAGESELECT_SCENE);
    }
    #endregion

    #region Skill / Speed / View / Hold
    // ==============
    // skill menu : SP 로 스킬 레벨업 (SkillUI)
    // ==============
    public SkillUI _SkillUI;
    public Button2D _btnSkillMenu;

    // ==============
    // active skill : 배운 스킬마다 버튼 하나, 스킬을 쓰는 동안은 숨김
    // ==============
    public Button2D _btnUseMeteor;
    public Button2D _btnUseIceStone;
    public Button2D _btnUseShuffle;

    // ==============
    // speed, camera
    // ==============
    public Button2D _btn2X;
    public Button2D _btnView;
    public Button2D _btnHold;
    public bool _IsTopView;

    public static float s_GAMESPEED_2X = 2.0f;

    public void InitSkillUI()
    {
        _btnSkillMenu.AddEventListener("press", OnSkillMenu);
        _btnUseMeteor.AddEventListener("press", OnUseMeteor);
        _btnUseIceStone.AddEventListener("press", OnUseIceStone);
        _btnUseShuffle.AddEventListener("press", OnUseShuffle);
        _btn2X.AddEventListener("press", On2X);
        _btnView.AddEventListener("press", OnView);
        _btnHold.AddEventListener("press", OnHold);
    }

    // 배운 액티브 스킬의 버튼만 보임
    public void ShowActiveSkillButtons(bool bShow)
    {
        cPlayerStat Stat = GameManager.s_Inst._PlayerScript._Stat;
        // A button shows only when bShow is true and that skill's level is above 0.
        _btnUseMeteor.Visible = bShow && 0 < Stat._MeteorLv;
        _btnUseIceStone.Visible = bShow && 0 < Stat._IceStoneLv;
        _btnUseShuffle.Visible = bShow && 0 < Stat._ShuffleLv;
    }

    protected void OnSkillMenu(Event2D e)
    {
        if (_YesNoPopupScr._IsPopupShow)
            return;

        _SkillUI.Open();
    }

    public void OnCloseSkillMenu()
    {
        _SkillUI.Close();
        // The buttons come back unless the player is still in the middle of an active skill.
        ShowActiveSkillButtons(ePlayerState.ActiveSkill != GameManager.s_Inst._PlayerScript._Stat._eState);
    }

    protected void OnUseMeteor(Event2D e) { UseActiveSkill(eSkillType.Meteor); }
    protected void OnUseIceStone(Event2D e) { UseActiveSkill(eSkillType.IceStone); }
    protected void OnUseShuffle(Event2D e) { UseActiveSkill(eSkillType.Shuffle); }

    // 게이지가 모자라면 Player 가 거절, 쓰면 스킬이 끝날때까지 스킬 버튼 숨김
    void UseActiveSkill(eSkillType Ty)
    {
        Player PlayerScript = GameManager.s_Inst._PlayerScript;
        // Skills start only from Idle or Moveing, so a press during placement or another skill is
        // ignored.
        if (_YesNoPopupScr._IsPopupShow || (ePlayerState.Idle != PlayerScript._Stat._eState && ePlayerState.Moveing != PlayerScript._Stat._eState))
            return;

        // Buttons are hidden only if Player accepts the skill; ActiveSkillUseComplete shows them
        // again.
        if (PlayerScript.SetActiveSkillUse(Ty))
            ShowActiveSkillButtons(false);
    }

    public void ActiveSkillUseComplete()
    {
        ShowActiveSkillButtons(true);
    }

    // 1배속 <-> 2배속 (세 손가락 4배속은 GameManager)
    protected void On2X(Event2D e)
    {
        GameManager GameMgr = GameManager.s_Inst;
        // A time scale of 0 means paused, and this check stops the speed button from unpausing the
        // game.
        if (_YesNoPopupScr._IsPopupShow || 0f == Time.timeScale)
            return;

        // Any speed other than 1, including the three-finger 4x, goes back to 1.
        if (1.0f == GameMgr._GameSpeed)
            GameMgr._GameSpeed = s_GAMESPEED_2X;
        else
            GameMgr._GameSpeed = 1.0f;
        Time.timeScale = GameMgr._GameSpeed;
    }

    // 쿼터뷰 <-> 탑뷰
    protected void OnView(Event2D e)
    {
        // The flag is kept here and the camera is told the new angle each press.
        _IsTopView = !_IsTopView;
        GameManager.s_Inst._CameraScript.ChangeAngle(_IsTopView);
    }

    // 플레이어 고정 : 고정하면 드래그로 카메라 이동
    protected void OnHold(Event2D e)
    {
        Player PlayerScript = GameManager.s_Inst._PlayerScript;
        // Only toggles the player's flag; the drag behaviour lives in Player.
        PlayerScript._IsHold = !PlayerScript._IsHold;
    }
    #endregion

    #region Pause
    // ==============
    // pause : PauseUI (음소거, 계속하기, 나가기, 저장 후 나가기) 를 여는 동안 게임 시간을 멈춘다
    // ==============
    public Button2D _btnPause;
    /// <summary>
    /// Restored by OnClosePause; for example, pausing at 2x brings the game back to 2x.
    /// </summary>
    public float _PausedGameSpeed = 1.0f;       // 멈추기 전 게임 속도

    public void InitPauseUI()
    {
        _btnPause.AddEventListener("press", OnPause);
    }

    // GameManager.Update 가 Time.timeScale 을 _GameSpeed 로 되돌리므로 둘 다 멈춘다
    // 게임이 끝나면 (클리어, 실패 화면) 열지 않는다 : 끝난 게임은 저장하지 않음
    protected void OnPause(Event2D e)
    {
        GameManager GameMgr = GameManager.s_Inst;
        // A second press while pause is already open does nothing, so _PausedGameSpeed is not
        // overwritten with 0.
        if (_YesNoPopupScr._IsPopupShow || _PauseUI.IsOpen)
            return;
        if (null != GameMgr._MonsterMgr && eGameStatus.EndGame == GameMgr._MonsterMgr._eGameState)
            return;

        // Saved before zeroing _GameSpeed, because GameManager would otherwise reset
        // Time.timeScale from it.
        _PausedGameSpeed = GameMgr._GameSpeed;
        GameMgr._GameSpeed = 0f;
        Time.timeScale = 0f;
        _PauseUI.Open();
    }

    public void OnClosePause()
    {
        _PauseUI.Close();
        // Both are restored together so GameManager.Update does not override the resumed speed.
        GameManager.s_Inst._GameSpeed = _PausedGameSpeed;
        Time.timeScale = _PausedGameSpeed;
    }
    #endregion

    #region Tower Place / Tower Menu
    // ==============
    // tower place icon : 설치할 수 있는 타워마다 버튼 하나 (MP 비용 표시)
    // ==============
    public Button2D _btnPlaceElec;
    public Button2D _btnPlaceWind;
    public Button2D _btnPlaceFire;
    public Button2D _btnPlaceIce;
    public TextMesh _txtPlaceElec;
    public TextMesh _txtPlaceWind;
    public TextMesh _txtPlaceFire;
    public TextMesh _txtPlaceIce;
    /// <summary>
    /// Error means no tower type has been chosen yet.
    /// </summary>
    public eTowerType _PlaceTowerType = eTowerType.Error;

    // ==============
    // tower menu : 타워를 누르면 열림
    // ==============
    public Screen2D _TowerMenu;
    public Button2D _btnUpgrade;
    public Button2D _btnRaceChange;
    public Button2D _btnSell;
    public Button2D _btnWarp;
    public TextMesh _txtUpgradeCost;
    public TextMesh _txtRaceChangeCost;
    public TextMesh _txtSellCost;
    public TextMesh _txtWarpCount;
    public TowerAI _SelectedTower;
    /// <summary>
    /// A value of 0 means no close is pending; otherwise it is the real time at which the menu
    /// closes.
    /// </summary>
    public float _TowerMenuCloseTime;

    public static string s_STRING_MAX = "MAX";
    public static string s_STRING_MP = "MP ";
    public static string s_STRING_KILL = " Kill ";

    public void InitTowerUI()
    {
        _btnPlaceElec.AddEventListener("press", OnPlaceElec);
        _btnPlaceWind.AddEventListener("press", OnPlaceWind);
        _btnPlaceFire.AddEventListener("press", OnPlaceFire);
        _btnPlaceIce.AddEventListener("press", OnPlaceIce);

        _btnUpgrade.AddEventListener("press", OnUpgrade);
        _btnRaceChange.AddEventListener("press", OnRaceChange);
        _btnSell.AddEventListener("press", OnSell);
        _btnWarp.AddEventListener("press", OnWarp);

        CancelTowerClick();
    }

    // 버튼을 누른 터치가 게임 입력으로 넘어가지 않게 메뉴는 조금 뒤에 닫는다
    public void UpdateTowerUI()
    {
        // Uses real time so the menu still closes while the time scale is 0. For example, a close
        // scheduled at 10.0 runs on the first Update after 10.3.
        if (0f != _TowerMenuCloseTime && _TowerMenuCloseTime < Time.realtimeSinceStartup)
            CancelTowerClick();
    }

    void CloseTowerMenu()
    {
        // The selection is cleared at once, so a second quick press finds no tower, while the menu
        // itself closes later.
        _SelectedTower = null;
        _TowerMenuCloseTime = Time.realtimeSinceStartup + s_MenuCloseInterval;
    }

    protected void OnPlaceElec(Event2D e) { SelectPlaceTower(eTowerType.Electronic); }
    protected void OnPlaceWind(Event2D e) { SelectPlaceTower(eTowerType.Wind); }
    protected void OnPlaceFire(Event2D e) { SelectPlaceTower(eTowerType.Fire); }
    protected void OnPlaceIce(Event2D e) { SelectPlaceTower(eTowerType.Ice); }

    // 고른 타워를 기억하고 설치 모드, 같은 타워를 다시 누르면 설치 모드 끝
    void SelectPlaceTower(eTowerType Ty)
    {
        if (_YesNoPopupScr._IsPopupShow)
            return;

        GameManager GameMgr = GameManager.s_Inst;
        bool isPlaceMode = IsPlaceMode();
        // Pressing the same tower again while placing leaves place mode.
        if (isPlaceMode && Ty == _PlaceTowerType)
        {
            GameMgr.SetPlaceMode(false);
            return;
        }

        // The level-0 cost is checked up front; with too little MP the press is ignored and the
        // mode is unchanged.
        if (GameMgr._PlayerScript._Stat._CurrMp < GameMgr._TowerMgr.GetTowerStat(Ty, 0)._MpCost)
            return;

        CancelTowerClick();
        _PlaceTowerType = Ty;
        // When already placing, only the highlight and costs are refreshed; otherwise GameManager
        // enters place mode.
        if (isPlaceMode)
            OnTowerPlaceMode();
        else
            GameMgr.SetPlaceMode(true);
    }

    bool IsPlaceMode()
    {
        ePlayerState State = GameManager.s_Inst._PlayerScript._Stat._eState;
        return State == ePlayerState.PlaceMode || State == ePlayerState.PlaceModePicked;
    }

    // 설치 모드가 바뀔때 : 비용, 고른 타워 표시
    public void OnTowerPlaceMode()
    {
        bool isPlaceMode = IsPlaceMode();
        SetPlaceButton(_txtPlaceElec, eTowerType.Electronic, isPlaceMode);
        SetPlaceButton(_txtPlaceWind, eTowerType.Wind, isPlaceMode);
        SetPlaceButton(_txtPlaceFire, eTowerType.Fire, isPlaceMode);
        SetPlaceButton(_txtPlaceIce, eTowerType.Ice, isPlaceMode);
    }

    void SetPlaceButton(TextMesh Txt, eTowerType Ty, bool isPlaceMode)
    {
        // The label shows the level-0 cost, and the chosen tower is drawn yellow only while place
        // mode is on.
        Txt.text = s_STRING_MP + GameManager.s_Inst._TowerMgr.GetTowerStat(Ty, 0)._MpCost.ToString();
        if (isPlaceMode && Ty == _PlaceTowerType)
            Txt.renderer.material.color = Color.yellow;
        else
            Txt.renderer.material.color = Color.white;
    }

    // 플레이어가 고른 칸에 도착함 : MP 가 모자라면 설치하지 않는다
    public void PlaceTowerRequest()
    {
        GameManager GameMgr = GameManager.s_Inst;
        // MP is checked again on arrival because it may have changed since the tower was chosen;
        // place mode ends whether or not the tower is placed.
        if (GameMgr._PlayerScript._Stat._CurrMp >= GameMgr._TowerMgr.GetTowerStat(_PlaceTowerType, 0)._MpCost)
        {
            GameMgr.OnTowerPlaceNotify(_PlaceTowerType);
        }
        GameMgr.SetPlaceMode(false);
    }

    public void OnTowerClicked(TowerAI Tower)
    {
        _SelectedTower = Tower;
        // Cancels a pending close so that a fresh click keeps the menu open.
        _TowerMenuCloseTime = 0f;
        TowerStat Stat = Tower._Base._Stat;
        // Looked up with the current level as the index; a null result is treated as no further
        // level to upgrade to.
        TowerStat NextStat = GameManager.s_Inst._TowerMgr.GetTowerStat(Tower._Base._RTTI, Stat._Level);

        // upgrade : 마지막 레벨이면 없음
        if (null == NextStat)
        {
            _txtUpgradeCost.text = s_STRING_MAX;
            _btnUpgrade.Disable();
        }
        else
        {
            _txtUpgradeCost.text = s_STRING_MP + NextStat._MpCost.ToString();
            _btnUpgrade.Enable();
        }

        // race change
        if (eTowerType.Error == Stat._RaceChangeType)
        {
            _txtRaceChangeCost.text = string.Empty;
            _btnRaceChange.Disable();
        }
        else
        {
            // The target tower at the same level supplies the shown name, chosen by language,
            // giving text such as "Name MP 30 Kill 4/10".
            TowerStat RaceStat = GameManager.s_Inst._TowerMgr.GetTowerStat(Stat._RaceChangeType, Stat._Level);
            string RaceName = (eLanguage.Korea == _eLanguage) ? RaceStat._NameK : RaceStat._NameE;
            _txtRaceChangeCost.text = RaceName + " " + s_STRING_MP + Stat._RaceChangeCost.ToString()
                + s_STRING_KILL + Tower._KillCount.ToString() + "/" + Stat._RaceChangeKill.ToString();
            _btnRaceChange.Enable();
        }

        // The sell label shows the current level's _MpCost.
        _txtSellCost.text = s_STRING_MP + Stat._MpCost.ToString();
        _btnSell.Enable();

        // warp : 남은 횟수가 있을때만
        _txtWarpCount.text = Tower._Base._WarpCount.ToString();
        // The warp button is enabled only while warps remain, and the count is shown either way.
        if (0 < Tower._Base._WarpCount)
            _btnWarp.Enable();
        else
            _btnWarp.Disable();

        _TowerMenu.Open();
    }

    public void CancelTowerClick()
    {
        _SelectedTower = null;
        _TowerMenuCloseTime = 0f;
        // Every menu button is disabled along with the close, so a hidden menu cannot act.
        _btnUpgrade.Disable();
        _btnRaceChange.Disable();
        _btnSell.Disable();
        _btnWarp.Disable();
        _TowerMenu.Close();
    }

    protected void OnUpgrade(Event2D e)
    {
        if (null == _SelectedTower || _YesNoPopupScr._IsPopupShow)
            return;

        cTowerBase Base = _SelectedTower._Base;
        // The next level is looked up again at press time rather than reusing the label's value.
        TowerStat NextStat = GameManager.s_Inst._TowerMgr.GetTowerStat(Base._RTTI, Base._Stat._Level);
        if (null != NextStat)
            GameManager.s_Inst.OnUpgradeTower(_SelectedTower._TowerID, NextStat._MpCost);
        // Each menu action ends with the delayed close described at UpdateTowerUI.
        CloseTowerMenu();
    }

    protected void OnRaceChange(Event2D e)
    {
        if (null == _SelectedTower || _YesNoPopupScr._IsPopupShow)
            return;

        TowerStat Stat = _SelectedTower._Base._Stat;
        if (eTowerType.Error != Stat._RaceChangeType)
            GameManager.s_Inst.OnRaceChangeTower(_SelectedTower._TowerID, Stat._RaceChangeType, Stat._RaceChangeCost, Stat._RaceChangeKill);
        CloseTowerMenu();
    }

    protected void OnSell(Event2D e)
    {
        if (null == _SelectedTower || _YesNoPopupScr._IsPopupShow)
            return;

        GameManager.s_Inst.OnSellTower(_SelectedTower._TowerID);
        CloseTowerMenu();
    }

    // 타워를 옮길 곳을 누르면 YES/NO 로 확인 (TowerManager.WarpTowerComplete)
    protected void OnWarp(Event2D e)
    {
        if (null == _SelectedTower || _YesNoPopupScr._IsPopupShow)
            return;

        if (0 < _SelectedTower._Base._WarpCount)
            GameManager.s_Inst.OnWarpTowerMode(_SelectedTower);
        CloseTowerMenu();
    }
    #endregion
}
