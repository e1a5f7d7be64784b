/*
 * Runs the monster side of one stage. Initialize reads the gate HP for the current episode, stage
 * and difficulty, builds a prefab cache from the monster table, and loads the scene's way-point
 * paths and the stage's waves. Update then moves a state machine from WaitStart through RuningWave
 * and WaitNext to WaveEnded and EndGame. Live monsters are held in _Monsters under IDs from
 * GenerateID: CreateMonster adds them, and MonsterReachedDestinationNotify or RemoveMonster take
 * them out. Defence HP drops when a monster reaches its destination, and the game fails at zero or
 * below. It clears once the last wave has ended and no monster is still registered.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterManager
{
    public static string s_FREZZE_EFFCT_NAME = "Effect/Frezze";
    public static string s_HPBAR_NAME = "Effect/HpBar";
    public static string s_WAYPOINT_NAME = "WayPoint";

    /// <summary>
    /// Seconds from Initialize until the first wave starts, unless ForceStartGame skips the wait.
    /// </summary>
    public static float s_FIRSTWAVE_WAIT = 40.0f;
    /// <summary>
    /// Seconds between the end of one wave and the start of the next, applied in OnChageNextWave.
    /// </summary>
    public static float s_NEXTWAVE_WAIT = 15.0f;

    public static string s_APPOINT_MONSTEREFFECT = "Effect/AppointEffect";


    /////////////////////////////////////////////////////////////////////////////////
    //  맴버변수
    /////////////////////////////////////////////////////////////////////////////////
    public LayerMask _MonsterLayer;

    public GameManager _GameMgr;

    /// <summary>
    /// Every spawned monster, keyed by the ID GenerateID gave it. Dead monsters stay here until
    /// RemoveMonster, so Count is not the number of live monsters.
    /// </summary>
    public Dictionary<int, MonsterAI> _Monsters = new Dictionary<int, MonsterAI>();    //key value
    public MonsterCache _MonsterCache;
    public MonsterList _MonsterTmpl;

    /// <summary>
    /// One entry per path index; CreateMonster picks the entry named by the wave's
    /// _CurrentWayIndex.
    /// </summary>
    public List<cWayPointData> _WayPoints = new List<cWayPointData>();                    // 몬스터 가 트레잇할 웨이포인트 정보

    /// <summary>
    /// Built in table row order for the current episode and stage, and indexed by _CurrentWave.
    /// </summary>
    public List<MonsterWave> _Waves = new List<MonsterWave>(); 						    // 스테이지의 모든 웨이브 정보

    public eDIFFICULTY _CurrDifficulty;

    public int _CurrEpisode;
    public int _CurrStageNum;

    /// <summary>
    /// Monster picked by touch in InputUpdate; cleared when that monster is removed or reaches the
    /// gate.
    /// </summary>
    public MonsterAI _AppointTarget = null;
    /// <summary>
    /// Single marker object cloned on first pick, then reparented to each new target instead of
    /// being cloned again.
    /// </summary>
    public GameObject _AppointEffect = null;


    /// <summary>
    /// Starts at the int default of 0 and is not reset by Initialize, so IDs keep rising across
    /// calls.
    /// </summary>
    private int _CurrentIdx;			//ID Generater

    /// <summary>
    /// Absolute Time.time value; the WaitStart and WaitNext states switch to RuningWave once
    /// Time.time passes it.
    /// </summary>
    public float _NextWaveStartTime; 								    // 다음 웨이브가 시작될 시간

    public int _CurrentWave; 											// 현재 진행중인 적 등장 정보 번호.
    /// <summary>
    /// Kill and pass counts handed to the UI on a stage clear.
    /// </summary>
    public int _DeadMobCount;
    public int _PassMobCount;

    public int _MaxDefenceHP;
    /// <summary>
    /// Can go below zero, or above _MaxDefenceHP through LifeUp; CheckGameFailed ends the game at
    /// zero or less.
    /// </summary>
    public int _CurrDefenceHP;

    public int _ClearRank;

    public eGameStatus _eGameState;


    //공격관련
    public bool _IsInited = false;

    /////////////////////////////////////////////////////////////////////////////////
    //  Public
    //	Initialize, update,등의 공개된 메서드
    /////////////////////////////////////////////////////////////////////////////////
    #region Public
    public bool Initialize(GameManager GameMgr, int Episode, int StageNum, int PathCnt, int DestCnt)
    {
        _GameMgr = GameMgr;
        // The difficulty comes from the saved selection, not from a parameter; InitWaveData reads
        // the same value again to pick the wave table.
        _CurrDifficulty = (eDIFFICULTY)GameMgr._Resource._XMLSave._SaveData._Entity._SelectedDifficulty;
        //Resource
        ResourceData resourceData = GameManager.s_Inst._Resource;
        cUtility.Assert(null != resourceData);

        _CurrEpisode = Episode;
        _CurrStageNum = StageNum;
        //MonsterTmplate
        _MonsterTmpl = resourceData._XMLMonsterList;
        cUtility.Assert(null != _MonsterTmpl); // 몬스터 템플릿을 얻을수 없슴.


        //디펜스 게이트 최대체력 세팅
        for (int ll = 0; ll < GameManager.s_Inst._Resource._XMLStageList.GetSize(); ++ll)
        {
            StageListDataSetEntity stageData = GameManager.s_Inst._Resource._XMLStageList.Get(ll);
            // Table values are numeric strings: parsed as double, then cast, which truncates
            // toward zero, so "3.0" gives 3.
            int stageNum = (int)(double.Parse(stageData.cStage));
            int epiNum = (int)(double.Parse(stageData.cEpisode));

            if (stageNum == StageNum && epiNum == Episode)
            {
                // An unlisted difficulty leaves _MaxDefenceHP unchanged. If no row matches, both
                // HP fields keep their earlier values.
                switch (_CurrDifficulty)
                {
                    case eDIFFICULTY.Normal:
                        _MaxDefenceHP = (int)(double.Parse(stageData.cNormalGateHP));
                        break;
                    case eDIFFICULTY.Hard:
                        _MaxDefenceHP = (int)(double.Parse(stageData.cHardGateHP));
                        break;
                    case eDIFFICULTY.Hell:
                        _MaxDefenceHP = (int)(double.Parse(stageData.cHellGateHP));
                        break;
                    default:
                        break;
                }

                // The gate starts each stage at full HP; break stops the scan at the first
                // matching row.
                _CurrDefenceHP = _MaxDefenceHP;
                break;
            }
        }

        // Turns the layer index into a one-bit mask for the raycast, e.g. layer 8 becomes 256.
        _MonsterLayer = 1 << LayerMask.NameToLayer("Monster");
        //몬스터 lool한 몬스터캐쉬 초기화.
        if (!InitMonsterCache())
        {
            cUtility.Error("MonsterManager:Initialize - InitMonsterCache() Failed");
            return false;
        }

        //경로 초기화
        if (!InitPathData(PathCnt, DestCnt))
        {
            cUtility.Error("MonsterManager:Initialize - InitPathData(PathCnt:", PathCnt.ToString(), ", DestCnt", DestCnt.ToString(), " )Failed!");
            return false;
        }

        //몬스터 등장 웨이브 정보 초기화

        if (!InitWaveData(_CurrEpisode,_CurrStageNum))
        {
            cUtility.Error("MonsterManager:Initialize - InitWaveData( StageNum:", _CurrStageNum.ToString(), " )Failed!");
            return false;
        }

        //init!
        _NextWaveStartTime = Time.time + s_FIRSTWAVE_WAIT;

        _eGameState = eGameStatus.WaitStart;
        _CurrentWave = 0;

        _DeadMobCount = 0;
        _PassMobCount = 0;

        // All three effects are registered up front; InputUpdate later clones the appoint effect
        // from this registration.
        if (!_GameMgr._EffectMgr.AddInstance(s_HPBAR_NAME))//Effect 인스턴스 생성
        {
            cUtility.Error("MonsterManager:Initialize - EffectMgr.AddInstance(", s_HPBAR_NAME, ") Failed!");
            return false;
        }
        if (!_GameMgr._EffectMgr.AddInstance(s_FREZZE_EFFCT_NAME))//Effect 인스턴스 생성
        {
            cUtility.Error("MonsterManager:Initialize - EffectMgr.AddInstance(", s_FREZZE_EFFCT_NAME, ") Failed!");
            return false;
        }
        if (!_GameMgr._EffectMgr.AddInstance(s_APPOINT_MONSTEREFFECT))//Effect 인스턴스 생성
        {
            cUtility.Error("MonsterManager:Initialize - EffectMgr.AddInstance(", s_APPOINT_MONSTEREFFECT, ") Failed!");
            return false;
        }



        // Set only when every step above has succeeded; any failure returns false with this still
        // false.
        _IsInited = true;
        return true;
    }


    /// <summary>
    /// Returns false when the touch picked a monster, so the input is consumed, and true otherwise.
    /// Only the first touch is read, and only in phases other than Moved and Stationary.
    /// </summary>
    public bool InputUpdate()
    {
        if (1 > cUtility.GetTouchCnt())
            return true;

        TouchPhase TouchPhase = cUtility.GetTouchPhase(0);
        if (TouchPhase.Moved == TouchPhase || TouchPhase.Stationary == TouchPhase)
            return true;

        Ray TouchRay = Camera.main.ScreenPointToRay(cUtility.GetTouchPos(0));
        // RaycastAll does not sort its hits by distance, so the chosen monster is the first live
        // hit in the array within 100 units.
        RaycastHit[] HitArray = Physics.RaycastAll(TouchRay, 100.0f, _MonsterLayer);
        for (int ii = 0; HitArray.Length > ii; ++ii)
        {
            MonsterAI AI = HitArray[ii].transform.gameObject.GetComponent<MonsterAI>();

            if (AI._eState == eMonsterState.Deaded)
                continue;

            _AppointTarget = AI;

            // Clones the marker only when none exists yet; later picks move the existing one.
            if ((null == _AppointEffect) && !GameManager.s_Inst._EffectMgr.GetClonedEffect(s_APPOINT_MONSTEREFFECT, out _AppointEffect))
            {
                cUtility.Assert(false);
            }

            GamePlayUIManager.s_Inst._MonsterInfoScr.SetMonsterInfomation(_AppointTarget);
            // Parenting to the target with a zero local position keeps the marker at the monster's
            // origin while it moves.
            _AppointEffect.transform.parent = _AppointTarget._Trans;
            _AppointEffect.transform.localPosition = Vector3.zero;
            return false;
        }

        return true;
    }

    //Update
    public void Update()
    {

        // Failure is checked every frame before the switch, even while waiting for a wave. If HP
        // hits zero in the same frame as WaveEnded, the state is already EndGame and CheckGameEnd
        // does not run.
        if (_eGameState != eGameStatus.EndGame)
        { CheckGameFailed(); }


        switch (_eGameState)
        {
            case eGameStatus.WaitInit:
                break;

            case eGameStatus.WaitStart:
            case eGameStatus.WaitNext:
                {
                    if (_NextWaveStartTime < Time.time)
                    {
                        _eGameState = eGameStatus.RuningWave;

                        // The background music is chosen by the index of the wave that is
                        // starting.
                        GameManager.s_Inst.SetPlayBGM(_CurrentWave);
                    }
                }
                break;

            case eGameStatus.RuningWave:
                {
                    // Requires _CurrentWave to be a valid index. OnChageNextWave moves the state
                    // to WaveEnded once the index passes the last wave.
                    _Waves[_CurrentWave].Update();
                }
                break;

            case eGameStatus.WaveEnded:
                {
                    // Stays here each frame until every registered monster has been removed.
                    CheckGameEnd();
                }
                break;
            case eGameStatus.EndGame:
                {
                }
                break;
        }

    }

    public void OnDestory()
    {

        // Empties the prefab cache and the ID map; the only GameObject destroyed here is the
        // appoint marker.
        _MonsterCache.Clear();
        _Monsters.Clear();
        _AppointTarget = null;
        if (null != _AppointEffect)
        {
            GameObject.Destroy(_AppointEffect);
            _AppointEffect = null;
        }

    }

    public void DebugGUI()
    {
    }

    /// <summary>
    /// Skips the remaining wait before the current wave. Returns false, changing nothing, in any
    /// other state.
    /// </summary>
    public bool ForceStartGame()
    {
        if (_eGameState == eGameStatus.WaitNext || _eGameState == eGameStatus.WaitStart)
        {
            _eGameState = eGameStatus.RuningWave;
            GameManager.s_Inst.SetPlayBGM(_CurrentWave);
            return true;
        }
        return false;
    }

    #endregion	//! Public

    /////////////////////////////////////////////////////////////////////////////
    //  Private
    //	유틸리티 메서드 
    /////////////////////////////////////////////////////////////////////////////
    #region Private
    ///////////////////////////////////////////////////////////////////////////////////////
    //  Initialize
    ///////////////////////////////////////////////////////////////////////////////////////
    #region Initialize
    //몬스터 캐쉬 초기화
    private bool InitMonsterCache()
    {
        // A fresh cache holds one entry per monster template row, keyed by its English name;
        // CreateMonster clones from it by that name.
        _MonsterCache = new MonsterCache();

        for (int ii = 0; _MonsterTmpl.GetSize() > ii; ++ii)
        {
            string Name = _MonsterTmpl.GetNameE(ii);
            if (!_MonsterCache.InitialAddMonster(Name, _MonsterTmpl.GetPrefab(ii)))
            {
                cUtility.Error("MonsterManager:InitializeScripts _MonsterCache.InitialAddMonster(", Name, ", ", _MonsterTmpl.GetPrefab(ii), ") Failed");
                //처넣다 만 애들 지우기.
                _MonsterCache.Clear();
                return false;
            }
        }

        return true;
    }

    //웨이브 초기화
    private bool InitWaveData(int Episode, int Stage)
    {
        // Dispatches on the saved difficulty; any other value returns false and loads no waves.
        int diff = GameManager.s_Inst._Resource._XMLSave._SaveData._Entity._SelectedDifficulty;
        switch ((eDIFFICULTY)diff)
        {
            case eDIFFICULTY.Normal:
                return InitNormalWaveData(Episode, Stage);

            case eDIFFICULTY.Hard:
                return InitHardWaveData(Episode, Stage);

            case eDIFFICULTY.Hell:
                return InitHellWaveData(Episode, Stage);
        }

        return false;
    }

    /// <summary>
    /// Scans the whole normal wave table and appends every row matching the episode and stage.
    /// Example: if rows 4, 7 and 9 match, they become _Waves[0], [1] and [2], whatever their cWave
    /// values.
    /// </summary>
    bool InitNormalWaveData(int Episode,int Stage)
    {
        WaveList waveListTmpl = GameManager.s_Inst._Resource._XMLWaveList;

        for (int ii = 0; waveListTmpl.GetSize() > ii; ++ii)
        {
            int tEpisode = (int)(double.Parse(waveListTmpl.GetEpisode(ii)));
            int tStage   = (int)(double.Parse(waveListTmpl.GetStage(ii)));
            if (tEpisode == Episode && tStage == Stage)
            {
                WaveListDataSetEntity waveData = waveListTmpl.Get(ii);
                // waveNum is used only in the error message below; the list position decides play
                // order.
                int waveNum = (int)(double.Parse(waveData.cWave));

                MonsterWave wave = new MonsterWave();
                if (!wave.Initialize(waveData))
                {
                    cUtility.Error("MonsterManager:InitWaveData - Wave.Initialize(WaveNum:", waveNum.ToString(), ") Failed!");
                    // One bad wave clears every wave added so far, so the list is either complete
                    // or empty.
                    _Waves.Clear();
                    return false;
                }
                _Waves.Add(wave);
            }
        }
        return true;
    }

    /// <summary>
    /// Same scan as the normal version, over the hard table and through InitializeHard.
    /// </summary>
    bool InitHardWaveData(int Episode, int Stage)
    {
        WaveList_Hard waveListTmpl = GameManager.s_Inst._Resource._XMLWaveList_Hard;

        for (int ii = 0; waveListTmpl.GetSize() > ii; ++ii)
        {
            int tEpisode = (int)(double.Parse(waveListTmpl.GetEpisode(ii)));
            int tStage = (int)(double.Parse(waveListTmpl.GetStage(ii)));
            if (tEpisode == Episode && tStage == Stage)
            {
                WaveList_HardDataSetEntity waveData = waveListTmpl.Get(ii);
                int waveNum = (int)(double.Parse(waveData.cWave));

                MonsterWave wave = new MonsterWave();
                if (!wave.InitializeHard(waveData))
                {
                    cUtility.Error("MonsterManager:InitWaveData - Wave.Initialize(WaveNum:", waveNum.ToString(), ") Failed!");
                    _Waves.Clear();
                    return false;
                }
                _Waves.Add(wave);
            }
        }

        
        return true;
    }

    /// <summary>
    /// Same scan as the normal version, over the hell table and through InitializeHell.
    /// </summary>
    bool InitHellWaveData(int Episode, int Stage)
    {
        WaveList_Hell waveListTmpl = GameManager.s_Inst._Resource._XMLWaveList_Hell;

        for (int ii = 0; waveListTmpl.GetSize() > ii; ++ii)
        {
            int tEpisode = (int)(double.Parse(waveListTmpl.GetEpisode(ii)));
            int tStage = (int)(double.Parse(waveListTmpl.GetStage(ii)));
            if (tEpisode == Episode && tStage == Stage)
            {
                WaveList_HellDataSetEntity waveData = waveListTmpl.Get(ii);
                int waveNum = (int)(double.Parse(waveData.cWave));

                MonsterWave wave = new MonsterWave();
                if (!wave.InitializeHell(waveData))
                {
                    cUtility.Error("MonsterManager:InitWaveData - Wave.Initialize(WaveNum:", waveNum.ToString(), ") Failed!");
                    _Waves.Clear();
                    return false;
                }
                _Waves.Add(wave);
            }
        }

        return true;
    }

    //Path 초기화
    private bool InitPathData(int PathCnt, int DestCnt)
    {
        //블럭이 연결상태가 아닐시 길찾기 실패.
        if (!(0 < PathCnt))
        {
            // With PathCnt of zero or less the loop below does not run, and the method returns
            // true with no paths.
            cUtility.Assert(false);
        }

        for (int Start = 0; PathCnt > Start; ++Start)//블럭 리스트를 뒤짐..... 출발 도착 지점이 들어있슴.
        {
            string Name = s_WAYPOINT_NAME + Start.ToString();
            GameObject WaySet = GameObject.Find(Name);//이름  WayPoint 보튼 WayPoint#로 바꿈.
            if (null == WaySet)
            {
                string BasicWayName = s_WAYPOINT_NAME;
                WaySet = GameObject.Find(BasicWayName);
                if (null == WaySet)
                {
                    cUtility.Error("MonsterManager:InitPathData - GameObject.Find ", Name, ", ", BasicWayName, "Failed!");
                    _WayPoints.Clear();
                    return false;
                }
            }

            cWayPointData WayData = new cWayPointData();
            if (!WayData.Initialize(WaySet))
            {
                cUtility.Error("MonsterManager:InitPathData - WayData.Initialize(", WaySet.name, ")Failed!");
                _WayPoints.Clear();
                return false;
            }
            _WayPoints.Add(WayData);

            // Hides the path markers in play, except the subtrees named Start and Dest.
            RecursiveRenderOff(WaySet.transform);
        }

        return true;
    }
    #endregion  //! initialize

    ///////////////////////////////////////////////////////////////////////////////////////
    //  Utill
    ///////////////////////////////////////////////////////////////////////////////////////
    #region Utill

    #region Utill-Ever
    //몬스터 인벤토리에 해당 아이디 몬스터가 있는가?
    public bool IsExistMonster(int ID)
    {
        // Any registered ID counts, including monsters in the Deaded state.
        MonsterAI AI = null;
        if (_Monsters.TryGetValue(ID, out AI))
        {
            return true;
        }

        return false;
    }


    //몬스터 인벤토리에 해당 아이디 몬스터가 살아있는가?
    public bool IsLiveMonster(int ID)
    {
        MonsterAI AI = null;
        if (_Monsters.TryGetValue(ID, out AI))
        {
            // Only the Running state counts as alive; every other state returns false.
            if (AI._eState == eMonsterState.Running)
                return true;
        }

        return false;
    }


    //몬스터 인벤토리에서 해당 범위 안에 들어오는 몬스터 추출
    public void GetMonstersByRange(Vector3 Pos, float Range, out List<MonsterAI> retMobs)
    {

        retMobs = new List<MonsterAI>();
        foreach (KeyValuePair<int, MonsterAI> pair in _Monsters)
        {
            MonsterAI AI = pair.Value;
            Vector3 vAngle = AI._Trans.position - Pos;
            // Flattening y makes this a ground-plane distance. Example: a monster at (3, 5, 4)
            // against Pos (0, 0, 0) is 5 away, so Range 5 excludes it because the test is strict,
            // and 5.01 includes it.
            vAngle.y = 0;//때문에 y는 0..

            if (AI._eState == eMonsterState.Deaded)
                continue;

            if (vAngle.magnitude < Range)
            {                                                         ///< 범위 검사.        
                retMobs.Add(pair.Value);
            }
        }
    }


    /// <summary>
    /// Advances to the next wave. Example: with 3 waves, finishing index 2 makes _CurrentWave 3,
    /// which is not below 3, so the state becomes WaveEnded; otherwise a 15-second wait starts.
    /// </summary>
    public void OnChageNextWave()
    {
        _CurrentWave++;


        if (_Waves.Count <= _CurrentWave)
        {
            _eGameState = eGameStatus.WaveEnded;
        }
        else
        {
            _NextWaveStartTime = Time.time + s_NEXTWAVE_WAIT;

            _eGameState = eGameStatus.WaitNext;
        }
    }

    #endregion //! Ember

    #region Utill-Game
    //몬스터 생성 
    public bool CreateMonster(MonsterWave Wave, int MobSet,string MobName)
    {
        MonsterListDataSetEntity MonsterTmpl;
        // Template data and the cached prefab are both looked up by the same English name.
        if (!GetMonsterXMLDataByName(MobName, out MonsterTmpl))
        {
            cUtility.Error("MonsterManager:CreateMonster - GetMonsterXMLDataByName 실패!! ", MobName);
            return false;
        }

        GameObject Monster = _MonsterCache.CloneObject(MobName);
        if (null == Monster) { return false; } //몬스터 없음...

        Monster.AddComponent(typeof(MonsterAI));
        MonsterAI MonsterScript = Monster.GetComponent<MonsterAI>();
        cUtility.Assert(MonsterScript);

        //몬스터 ID
        int ID = GenerateID();

        // The wave's _CurrentWayIndex picks which path in _WayPoints this monster follows.
        if (!MonsterScript.Initialize(ID,MobSet,_WayPoints[Wave._CurrentWayIndex], Wave, MonsterTmpl))
        {
            cUtility.Error("MonsterManager:CreateMonster - ai.Initialize(Wave) Failed!! ");
            GameObject.Destroy(Monster);
            return false;
        }
        // Only a fully initialized monster is registered; a failed one is destroyed above.
        _Monsters.Add(ID, MonsterScript);
        return true;
    }

    public void LifeUp()
    {
        // Adds a flat 10000 to current HP with no cap at _MaxDefenceHP.
        _CurrDefenceHP += 10000;
    }

    //몬스터가 도착지점에 도을 했을때 호출됨.
    public void MonsterReachedDestinationNotify(int ID, MonsterAI AI)
    {

        // Damage is applied before the lookup, so it still counts when the ID is not found. The
        // failure check runs on the next Update.
        _CurrDefenceHP -= AI._Atk;

        MonsterAI RetAI = null;
        if (_Monsters.TryGetValue(ID, out RetAI))
        {
            GameObject.Destroy(RetAI.gameObject);
            _PassMobCount++;
            _Monsters.Remove(ID);

            // Removing the picked monster also destroys the marker; the next pick clones a new
            // one.
            if (null != _AppointTarget)
            {
                if (ID == _AppointTarget._ID)
                {
                    _AppointTarget = null;
                    if (null != _AppointEffect)
                    {
                        GameObject.Destroy(_AppointEffect);
                        _AppointEffect = null;
                    }
                }
            }
        }
        else
        {
            cUtility.Error("MonsterManager:MonsterReachedDestinationNotify - ID:", ID.ToString(), "Monster Find Failed!");
        }

    }

    public void OnDeadMonster(int DeadMobID)
    {
        // Only counts the kill; the entry stays in _Monsters until RemoveMonster is called.
        _DeadMobCount++;
    }

    /// <summary>
    /// Like the destination path, but with no HP loss and no pass count.
    /// </summary>
    public void RemoveMonster(int ID)
    {
        MonsterAI RetAI = null;
        if (_Monsters.TryGetValue(ID, out RetAI))
        {
            GameObject.Destroy(RetAI.gameObject);
            _Monsters.Remove(ID);
            if (null != _AppointTarget)
            {
                if (ID == _AppointTarget._ID)
                {
                    _AppointTarget = null;
                    if (null != _AppointEffect)
                    {
                        GameObject.Destroy(_AppointEffect);
                        _AppointEffect = null;
                    }
                }
            }
        }
        else
        {
            cUtility.Error("MonsterManager:RemoveMonster - ID:", ID.ToString(), "Monster Find Failed!");
        }
    }

    //현제 살아있는 몬스터 숫자
    public int GetMonsterLiveCount()
    {
        // Skips Deaded entries, so this can be lower than _Monsters.Count.
        int iCount = 0;
        foreach (KeyValuePair<int, MonsterAI> pair in _Monsters)
        {
            if (pair.Value._eState != eMonsterState.Deaded)
            { iCount++; }
        }
        return iCount;
    }

    //게임이 끝났는지 체크...
    void CheckGameEnd()
    {
        // Uses Count, so monsters still registered in the Deaded state keep the game from ending.
        if (0 >= _Monsters.Count)
        {
            _eGameState = eGameStatus.EndGame;
            GamePlayUIManager.s_Inst.OnGameClearNFY(_MaxDefenceHP,_CurrDefenceHP,_DeadMobCount,_PassMobCount);
            // Saving happens only on a clear; the failure path below does not save.
            _GameMgr.SaveAllData();
        }
    }

    //게임이 실패했는지 체크.(하나가 도착했을때 이리 올듯.....
    void CheckGameFailed()
    {
        if (0 >= _CurrDefenceHP)
        {
            GamePlayUIManager.s_Inst.OnGameFailedNFY();
            _eGameState = eGameStatus.EndGame;
        }
    }
    #endregion // ! Game

    #region Etc
    //몬스터 정보를 XML에서 받아옴.
    public bool GetMonsterXMLDataByName(string NameE, out MonsterListDataSetEntity retData)
    {
        // Returns the first row whose cNameE is exactly NameE, using case-sensitive string
        // equality; on a miss retData is null and the result is false.
        retData = null;

        foreach (MonsterListDataSetEntity tmp in _MonsterTmpl._Data.Data)
        {
            if (tmp.cNameE == NameE)
            {
                retData = tmp;
                return true;
            }
        }
        return false;
    }

    public int GenerateID()
    {
        // Post-increment hands out the current value, so the first ID is 0, then 1, and so on.
        return _CurrentIdx++;
    }

    private void RecursiveRenderOff(Transform Obj)
    {
        // Returning here leaves the named object and all of its children untouched.
        if ("Start" == Obj.name || "Dest" == Obj.name)
        { return; }

        if (null != Obj.renderer)
        {
            Obj.renderer.enabled = false;
        }
        foreach (Transform child in Obj)
        {
            RecursiveRenderOff(child);
        }
    }

    #endregion //! Etc

    #endregion //! Utill

    #endregion	//! Private
}
