/*
 * Sets up and runs one play session of a stage. Start creates any manager not already assigned,
 * finds the sound manager, player and camera by object name, applies the saved mute, level and
 * skills, and then loads the saved episode's stage scene additively. The monster manager is
 * created only in OnSceneStartNofify, so Update and OnGUI check it for null. Each frame, Update
 * sends touch input through a chain of handlers, ticks monsters and effects, and saves player data
 * on a real-time interval. The UI callbacks spend player MP on tower actions, and skill and mute
 * changes are written to the XML save.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	/// <summary>
	/// Set by the constructor and cleared in OnDestroy, so it is null before the component exists
	/// and after it is destroyed.
	/// </summary>
	public static GameManager s_Inst;								// instance
	
	// Game Speed Value
	public static float s_GAMSPEED_4X			= 4.0f;
	/// <summary>
	/// Holding at least this many touches at once switches Time.timeScale to s_GAMSPEED_4X for as
	/// long as they are held.
	/// </summary>
	public static int s_4X_TOUCHCNT = 3;
	/// <summary>
	/// Seconds between automatic SavePlayerData calls, measured with Time.realtimeSinceStartup so a
	/// changed timeScale neither speeds up nor delays saving.
	/// </summary>
	public static float s_GAMESAVE_INTERVAL = 60.0f;
	
	// UnitySceneName
	public static string s_STR_STAGENAME = "Scene_Stage{0}_{1}";

	// PlayerBGM
	public string _ImmuneWaveBGM;
	public string _SpeedWaveBGM;
	public string _BossBGM;
	public string _NormalBGM;
	
	// BGM Identifier
	public int _ImmuneWaveIdentifier;
	public int _SpeedWaveIdentifier;
	public int _BossWaveIdentifier;
	
	/// <summary>
	/// Holds the timeScale from before the 4x switch, which Update restores once fewer touches
	/// remain.
	/// </summary>
	public float _GameSpeed = 1.0f;

	/// <summary>
	/// Renderer of the stage's "Ground" object, hidden on load and shown only in place and warp
	/// modes.
	/// </summary>
	public Transform _GridObj;										// Player Pos Change할때 색변경해주는 객체
	
	// Manager Link -- 초기화 순서 지킬것
	public ResourceData			_Resource;							// 여러가지 데이터 저장 클래스
	public EffectManager		_EffectMgr;							// 이펙트 매니저
	public MonsterManager		_MonsterMgr;						// 몬스터 매니져
	public TowerManager			_TowerMgr;							// 타워 매니져
	public SoundManager			_SoundMgr;							// 사운드 매니저
	public AppQuit				_AppQuit;							// 앱 종료 처리
	
	// Component Link
	public Player				_PlayerScript;						// Player Script
	public GameCamera			_CameraScript;						
	
	// etc
	public bool					_StageLoaded;						// 맵 로딩 끝났는지 체크.. 거의 의미없음
	
	// Save
	public float				_NextGameSaveTime;					// Next Game Save Time
	/// <summary>
	/// Time.time at the start of play; SaveAllData computes play time as Time.time - _PlayStartTime
	/// + _PlayedTime.
	/// </summary>
	public float				_PlayStartTime;						// 플레이 시작 시간, 계산한후 Resource 에 넘겨줌
	public float				_PlayedTime;						// 스테이지당 플레이 타임
	/// <summary>
	/// Copied into the monster manager's current wave once the stage scene has reported itself.
	/// </summary>
	public int					_CustomStartWave;					// Custom Start Wave
	 
	// Singletone 은 아닌데.. 그냥..
	private GameManager() {
		s_Inst = this;
	}
	public void OnDestroy() {
		s_Inst = null;
	}
	
	// Use this for initialization
	public void Start () {
		System.GC.Collect();	// 처음 스테이지 로드전에 메모리 좀 비우고 들어가는쪽으로 테스트
	 
		// Added rather than assigned, so any value already set acts as an offset to the recorded
		// start time.
		_PlayStartTime += Time.time;

		// Resource Initialize ( 처음 한번만호출 )
		if(_Resource == null) {
			// Created only when nothing is assigned; an initialization failure only triggers an
			// assert, and Start carries on.
			_Resource = new ResourceData();
			bool brest = _Resource.InitializeForGamePlay();
			cUtility.Assert(brest);
		}
		
		// 선생성
		if( null == _EffectMgr ) {
			_EffectMgr = new EffectManager();
			cUtility.Assert(null != _EffectMgr);
		}

		
		if(_TowerMgr == null) {
			_TowerMgr = new TowerManager();
			bool brest = _TowerMgr.Initialize();
			cUtility.Assert(brest);
		}
		
		// Manager Initialize
		if(null == _SoundMgr) {
			// The sound manager is looked up by the object name "AudioManager" instead of being
			// created like the managers above.
			GameObject soundTmp = GameObject.Find("AudioManager");
			cUtility.Assert(soundTmp);
			_SoundMgr = soundTmp.GetComponent<SoundManager>();
			cUtility.Assert(_SoundMgr);
		}
		// Only a saved mute is applied; an unmuted save leaves the sound and UI options at their
		// defaults.
		if(true == _Resource._XMLSave._SaveData._Entity._IsMute) {
			_SoundMgr.SetMute(true);
			GamePlayUIManager.s_Inst.SetMuteOption(true);
		}
		GamePlayUIManager.s_Inst.SetLanguageOption( _Resource._eLanguage );

		// Needs _Resource loaded, since it reads the BGM names and wave identifiers from the XML
		// game data.
		if( false == InitializeGameData() ) {
			cUtility.Assert(false);
		}
		
		GameObject pPlayerTmp = GameObject.Find("Player");
		cUtility.Assert(pPlayerTmp);
		_PlayerScript = pPlayerTmp.GetComponent<Player>();
		cUtility.Assert(_PlayerScript);
		_PlayerScript.Initialize();		
		// The saved level, experience and skill levels are applied only after Initialize has
		// prepared the player.
		_PlayerScript.SetPlayerLevel(_Resource._XMLSave._SaveData._Entity._Level,
									 _Resource._XMLSave._SaveData._Entity._CurExp,
									 _Resource._XMLSave._SaveData._Entity._CurSp);
		_PlayerScript.ApplyPlayerSkill(	_Resource._XMLSave._SaveData._Entity._SkillInsite,
										_Resource._XMLSave._SaveData._Entity._SkillMight,
										_Resource._XMLSave._SaveData._Entity._SkillHast,
										_Resource._XMLSave._SaveData._Entity._SkillHolyFreeze,
										_Resource._XMLSave._SaveData._Entity._SkillMeteor,
										_Resource._XMLSave._SaveData._Entity._SkillIceStone,
										_Resource._XMLSave._SaveData._Entity._SkillShuffle);
		GamePlayUIManager.s_Inst.InitXMLData();
		
		// Camera Init
		GameObject camTmp = GameObject.Find("CameraObject");
		cUtility.Assert(camTmp);
		_CameraScript = camTmp.GetComponent<GameCamera>();
		cUtility.Assert(_CameraScript);
		_CameraScript.Initialize();
		
		// 스테이지 로드
		int episode		= _Resource._XMLSave._SaveData._Entity._LastSelectedEpisode;
		int stageNum	= _Resource._XMLSave._SaveData._Entity._LastSelectedStage;
		string SceneName = string.Format(s_STR_STAGENAME, episode.ToString(), stageNum.ToString());
		// Loaded additively, so this manager and the objects found above stay; the stage name
		// comes from the last selected episode and stage.
		Application.LoadLevelAdditive(SceneName);

		// AppQuit Manager
		if( null == _AppQuit ) {
			_AppQuit = new AppQuit();
		}
	}
	
	// Update is called once per frame
	public void Update () {
		// In hold mode, the camera's hold input decides whether UI hit testing and the rest of the
		// input chain run this frame.
		bool bUpdate = true;
		if(true == _PlayerScript._IsHold ) {
			bUpdate = _CameraScript.PlayerHoldModeInputUpdate();
		}
		
		// While the yes/no popup is shown, all input is skipped, but monsters, effects and the
		// save timer still update.
		if( false == GamePlayUIManager.s_Inst._YesNoPopupScr._IsPopupShow ) {
			if( s_4X_TOUCHCNT <= cUtility.GetTouchCnt() ) {
				// Acts only before wave 9, when not paused (timeScale 0) and not already at 4x.
				// For example, at 1.0 three touches store 1 in _GameSpeed and set 4; lifting a
				// finger restores 1.
				if(null != _MonsterMgr && 9 > _MonsterMgr._CurrentWave && 0 != Time.timeScale && s_GAMSPEED_4X != Time.timeScale ) {
					_GameSpeed = Time.timeScale;
					Time.timeScale = s_GAMSPEED_4X;
				}
			} else {
				if( Time.timeScale != _GameSpeed )
					{
						Time.timeScale = _GameSpeed;
					}

				// 3개 이상 터치라면 버튼동작 없음
				// ios에서는 CancelsTouches로 1터치만 받고 취소시키기 때문에 2개이상으로 해야함.
				if( bUpdate && GamePlayUIManager.s_Inst.UIHitTest() ) {
					// App Quit 처리
					if( null != _AppQuit && _AppQuit.InputUpdate() ) {
						// Returning here also skips the monster and effect updates and the save
						// check for this frame.
						return;
					}
					
					// 누른 스테이터스 창이 없는 상태에서
					// 모든 카메라 동작 인풋
					if( _CameraScript.InputUpdate() ) {
						// Tower Warp Mode
						// warp모드에서는 타워 팩 인풋 Up 으로 처리 하고 타워 업그레이드는 버튼으로 처리한다
						if(_TowerMgr._IsTowerWarpMode) {
							_TowerMgr.WarpInputUpdate();
						} else if (_PlayerScript._Stat._eState == ePlayerState.PlaceMode ||
							_PlayerScript._Stat._eState == ePlayerState.PlaceModePicked)
						{	// Tower Place Mode
							_PlayerScript.PlaceModeInputUpdate();
						} else if(_PlayerScript._Stat._eState == ePlayerState.ActiveSkill )	{
							// Active Skill
							_PlayerScript.InputUpdate();
						} else {
							// Each handler returns true to pass input on: towers first, then
							// monsters, then the player, and only if a monster manager exists.
							if( _TowerMgr.InputUpdate() && null != _MonsterMgr && _MonsterMgr.InputUpdate() ) {
								_PlayerScript.InputUpdate();
							}
						}
					}
				}
			}
		}
		// UI가 터치가 아니면 게임을 계속 진행
		
		// Monster Update
		if( null != _MonsterMgr ) {
			_MonsterMgr.Update();
		}
		
		// Effect Update
		if( null != _EffectMgr) {
			_EffectMgr.Update();
		}
		
		// Save
		if( _NextGameSaveTime < Time.realtimeSinceStartup ) {
			// SavePlayerData moves _NextGameSaveTime forward, so this fires once per interval.
			SavePlayerData();
		}
	}
	
	// GUI Display
	public void OnGUI() {
		// Monster Index Display
		if( null != _MonsterMgr ) {
			_MonsterMgr.DebugGUI();
		}
		// FPS
		float fFPS = Time.timeScale / Time.deltaTime;
		GUI.Label(new Rect(170.0f, 0.0f, 100.0f, 20.0f), "FPS : " + string.Format("{0:0.00}", fFPS) );
		
		// App Quit Display
		if( null != _AppQuit ) {
			_AppQuit.OnGUI();
		}
	}
	
	// 맵 로드 시작됨
	public void OnSceneStartNofify(int Episode, int StageNum, int PathCnt, int DestCnt) {
		_StageLoaded = true;
		
		// Monster Manager Init
		_MonsterMgr = new MonsterManager();
		_MonsterMgr.Initialize(this, Episode, StageNum, PathCnt, DestCnt);
		
		// Player Position 셋팅
		GameObject playerStart = GameObject.Find("PlayerStart");
		// The player is moved to the stage's "PlayerStart" object.
		_PlayerScript._Trans.position = playerStart.transform.position;

		_GridObj = GameObject.Find("Ground").transform;
		cUtility.Assert(_GridObj);
		_GridObj.renderer.enabled = false;

		// Set after Initialize, so the custom start wave overrides whatever wave Initialize chose.
		_MonsterMgr._CurrentWave = _CustomStartWave;
	}
	
	// Player Skill Level Up Be ClickED
	public void SkillAuraLevelUp(eSkillType Ty) {
		// Saves only when the level-up succeeded.
		if( _PlayerScript.SkillAuraLevelUp(Ty) ) {
			SaveSkillData();
		}
	}

	// Player Skill Level Up Be ClickED	
	public bool SkillActiveLevelUp(eSkillType Ty) {
		if( _PlayerScript.SkillActiveLevelUp(Ty) ) {
			SaveSkillData();
			return true;
		}
		return false;
	}
	
	// Tower Create
	public bool OnTowerPlaceNotify(eTowerType Ty) {
		// Snaps the placement effect's position to the grid.
		Vector3 PlaceTarget = cUtility.GetGridPosition(_PlayerScript._PlaceEffect.position);
			
		// place MP check
		if( false == _PlayerScript.CheckTowerPlaceAble(PlaceTarget) ) {
			return false;
		}
		
		if( _TowerMgr.PlaceTower(Ty, PlaceTarget) ) {
			TowerStat stat = _TowerMgr.GetTowerStat(Ty, 0);
			cUtility.Assert(null != stat);
			// The MP cost is that of the tower type's level-0 stat, deducted only after PlaceTower
			// succeeds.
			_PlayerScript._Stat._CurrMp -= stat._MpCost;
			_TowerMgr.HideTowerRange();
			return true;
		}
		return false;
	}
	
	public void SetPlaceMode(bool bPlace) {
		if(bPlace) {
			_GridObj.renderer.enabled = true;
			_PlayerScript._Stat._eState = ePlayerState.PlaceMode;
		} else {
			_GridObj.renderer.enabled = false;

			// Leaving place mode puts the player back to Idle and hides both placement effects.
			_PlayerScript._Stat._eState = ePlayerState.Idle;
			cUtility.EnableRender(_PlayerScript._PlaceEffect, false);
			cUtility.EnableRender(_PlayerScript._PlaceDisableEffect, false);
		}
		
		// Tower Stat Update
		GamePlayUIManager.s_Inst.OnTowerPlaceMode();
		

		// show tower 
		_TowerMgr.HideTowerRange();
	}
	
	// Start Tower Warp Mode by Touch & Touching Location
	public void OnWarpTowerMode(TowerAI Tower) {
		_GridObj.renderer.enabled = true;
		// While the warp flag is set, Update sends input to WarpInputUpdate in place of every
		// other handler.
		_TowerMgr._WarpingTower = Tower;
		_TowerMgr._IsTowerWarpMode = true;
	}
	
	public TowerAI OnUpgradeTower(int TowerID, int Cost) {
		TowerAI UpgradedAI = null;
		// Short-circuit: without enough MP, UpgradeTower is never called and null is returned; MP
		// is deducted only on success.
		if( _PlayerScript._Stat._CurrMp >= Cost && _TowerMgr.UpgradeTower(TowerID, out UpgradedAI) ) {
			_PlayerScript._Stat._CurrMp -= Cost;
			_TowerMgr.HideTowerRange();
		}
		return UpgradedAI;
	}

	public void OnRaceChangeTower(int TowerID, eTowerType TargetType, int Cost, int RequireKill) {
		// The race change is attempted only when MP covers Cost, and the MP is deducted only if it
		// succeeds.
		if( _PlayerScript._Stat._CurrMp >= Cost && _TowerMgr.RaceChangeTower(TowerID, TargetType, RequireKill)) {
			_PlayerScript._Stat._CurrMp -= Cost;
			_TowerMgr.HideTowerRange();
		}
	}
	
	public void OnSellTower(int TowerID) {
		// The sell amount from the tower manager goes to the player without any check.
		int SellCost = _TowerMgr.SellTower(TowerID);
		
		_PlayerScript.TowerSold(SellCost);
		_TowerMgr.HideTowerRange();
	}
	
	public void MonsterDeadEvent(int KillerTowerID, int DeadID, int GiveExp, int GiveMp, int GiveSG) {
		// The player is rewarded first, then the tower and monster managers are told about the
		// kill.
		_PlayerScript.OnKilledMonster(GiveExp, GiveMp, GiveSG);

		// Notify Event
		_TowerMgr.OnDeadMonster(KillerTowerID);
		_MonsterMgr.OnDeadMonster(DeadID);
	}
	
	public void SetPlayBGM(int CurWave) {
		if(0 < CurWave) {
			// The wave is reduced mod 10, and `x % id == 0 && x / id == 1` holds only when x
			// equals a positive identifier. With an immune identifier of 3, wave 13 gives 3 and
			// the immune BGM, while wave 6 gives 6/3 = 2 and falls through. Wave 10 gives 0 and
			// the normal BGM.
			CurWave %= 10;
			if( CurWave % _ImmuneWaveIdentifier == 0 && CurWave / _ImmuneWaveIdentifier == 1) {		// Immesion BGM
				SoundManager.s_Inst.PlayBGM(_ImmuneWaveBGM, false);
			} else if(CurWave % _SpeedWaveIdentifier == 0 && CurWave / _SpeedWaveIdentifier == 1) {	// Speed Up BGM
				SoundManager.s_Inst.PlayBGM(_SpeedWaveBGM, false);
			} else if(CurWave % _BossWaveIdentifier == 0 && CurWave / _BossWaveIdentifier == 1) {	// Boss BGM
				SoundManager.s_Inst.PlayBGM(_BossBGM, false);
			} else {																				// Normal BGM
				SoundManager.s_Inst.PlayBGM(_NormalBGM, false);
			}
		} else {						// 초기 루틴에서
			SoundManager.s_Inst.PlayBGM(_NormalBGM, false);
		}
	}
	
	public void SavePlayerData() {
		// The next save is scheduled before writing, so a failed save still waits a full interval
		// before retrying.
		_NextGameSaveTime = Time.realtimeSinceStartup + s_GAMESAVE_INTERVAL;
		_Resource._XMLSave.UpdateLevel(_PlayerScript._Stat._PlayerLevel, _PlayerScript._Stat._CurrExp, _PlayerScript._Stat._CurrSp);
		if(!_Resource._XMLSave.SavePlayer(_Resource._LastVersionStr)) {
			// A failed save is only logged.
			cUtility.Error("GameManager::Update - XMLSave.SaveGame Failed!!");
		}
	}
	
	// Save Skill Data
	public void SaveSkillData() {
		_Resource._XMLSave.UpdateSkillData(	_PlayerScript._Stat._InsiteLv,
													_PlayerScript._Stat._MightLv,
													_PlayerScript._Stat._HasteLv,
													_PlayerScript._Stat._HolyFreezeLv,
													_PlayerScript._Stat._MeteorLv,
													_PlayerScript._Stat._IceStoneLv,
													_PlayerScript._Stat._ShuffleLv );
		// Copies the skill levels into the save data, then writes it through SavePlayerData.
		SavePlayerData();
	}
	
	// Full Save
	public void SaveAllData() {
		// Stage Clear 정보..
		if( eGameStatus.EndGame == _MonsterMgr._eGameState ) {
			// Clear data, with the total play time, is recorded only once the monster manager
			// reports EndGame.
			_Resource._XMLSave.UpdateStageClearData(_MonsterMgr._CurrDifficulty, _MonsterMgr._CurrEpisode, _MonsterMgr._CurrStageNum, _MonsterMgr._ClearRank, (Time.time - _PlayStartTime + _PlayedTime) );
		}
		_Resource._XMLSave.UpdateSoundData(_SoundMgr._IsMute);
		_Resource._XMLSave.SaveGame(_Resource._LastVersionStr);
		// Runs after SaveGame; SaveSkillData also calls SavePlayer and restarts the save timer.
		SaveSkillData();
	}
	
	// UI Call
	public void SetSoundMute(bool bMute) {
		_SoundMgr.SetMute(bMute);
		// The mute setting is stored and saved at once.
		_Resource._XMLSave.UpdateSoundData(_SoundMgr._IsMute);
		SavePlayerData();
	}
	
	// Illustration Callback
	public void ActiveSkillUseComplete() {
		GamePlayUIManager.s_Inst.ActiveSkillUseComplete();
		_PlayerScript.SetDisableActiveSkillUse();
	}
	
	// Initialize XMLData
	private bool InitializeGameData() {
		// Game Data 
		GameDataDataSetEntity gameDataSet = _Resource._XMLGameData.Get(0);
		
		// Sound Resource
		_NormalBGM = gameDataSet.cNormalWaveBGM;
		// Empty XML strings become string.Empty and are not registered; any other name is added as
		// a clip to the sound manager.
		if(cUtility.IsEmptyXMLString(_NormalBGM)) {
			_NormalBGM = string.Empty;
		} else {
			SoundManager.s_Inst.AddClip( _NormalBGM );
		}
		
		// Parsed as double, then truncated to int, so "3.0" gives 3 and "3.7" also gives 3.
		_ImmuneWaveIdentifier = (int)double.Parse( gameDataSet.cImmuneWave );
		_ImmuneWaveBGM = gameDataSet.cImmuneWaveSound;
		if(cUtility.IsEmptyXMLString(_ImmuneWaveBGM)) {
			_ImmuneWaveBGM = string.Empty;
		} else {
			SoundManager.s_Inst.AddClip( _ImmuneWaveBGM );
		}
		
		_SpeedWaveIdentifier = (int)double.Parse( gameDataSet.cSpeedwave );
		_SpeedWaveBGM = gameDataSet.cSpeedWaveSound;
		if(cUtility.IsEmptyXMLString(_SpeedWaveBGM)) {
			_SpeedWaveBGM = string.Empty;
		} else {
			SoundManager.s_Inst.AddClip( _SpeedWaveBGM );
		}
		
		_BossWaveIdentifier = (int)double.Parse( gameDataSet.cBossWave );
		_BossBGM = gameDataSet.cBossWaveSound;
		if(cUtility.IsEmptyXMLString(_BossBGM)) {
			_BossBGM = string.Empty;
		} else {
			SoundManager.s_Inst.AddClip( _BossBGM );
		}

		return true;
	}
}                                                                       
