/*
 * Captures a running game as a flat text string and brings it back. CreateGameSaveData copies the
 * stage, wave, gate HP, MP, play time and placed towers from GameManager. GetStringForWrite turns
 * them into the text that ContinueData stores, and RestoreFromLoadedString parses it back,
 * clearing everything if any field is bad. When the object is carried into the game scene,
 * OnLevelWasLoaded hands the wave and time to GameManager and sets _IsRestoring. Update then waits
 * for _StageLoaded, applies gate HP, MP and towers in one frame, and destroys the object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// 이어하기용 설치 타워 정보
/// </summary>
public class cContinueTower
{
    public eTowerType _Type;
    /// <summary>
    /// Starts at 1: Update looks up the tower's stat at index _Level - 1.
    /// </summary>
    public int _Level;
    public int _PlaceX;         // 그리드 x
    public int _PlaceZ;         // 그리드 z
    public int _KillCount;
}

/// <summary>
/// 이어하기 정보. ContinueData 에 문자열로 저장된다.
/// 문자열: "Episode,Stage,Difficulty,CurrentWave,GateHP,PlayerMp,PlayedTime" 뒤에
///         타워마다 ";Type,Level,PlaceX,PlaceZ,KillCount" (숫자, 소수점은 '.')
/// </summary>
public class ContinueObject : MonoBehaviour
{
    public static string s_CONTINUEOBJ_NAME = "ContinueObject";

    public static char s_SECTION_SEPARATOR = ';';
    public static char s_VALUE_SEPARATOR = ',';
    /// <summary>
    /// The game section must split into exactly 7 values and each tower section into exactly 5;
    /// RestoreFromLoadedString rejects any other count.
    /// </summary>
    public static int s_GAME_VALUE_COUNT = 7;
    public static int s_TOWER_VALUE_COUNT = 5;

    // 스테이지
    public int _Episode;
    public int _Stage;
    public eDIFFICULTY _Difficulty;

    // 게임 진행
    public int _CurrentWave;
    public int _GateHP;
    public int _PlayerMp;
    public float _PlayedTime;

    // 설치된 타워
    public List<cContinueTower> _Towers = new List<cContinueTower>();


    // 이어하기로 넘어온 오브젝트가 게임 씬에서 되살리는 중 (스테이지 맵을 기다림)
    public bool _IsRestoring;


    // 진행중인 게임에서 정보를 모은다 (스테이지 맵이 올라오기 전이면 false)
    public bool CreateGameSaveData()
    {
        GameManager GameMgr = GameManager.s_Inst;
        // Returns before any field is written, so a failed call leaves the earlier data as it was.
        if (null == GameMgr || null == GameMgr._MonsterMgr)
        {
            return false;
        }

        MonsterManager MonsterMgr = GameMgr._MonsterMgr;
        _Episode = MonsterMgr._CurrEpisode;
        _Stage = MonsterMgr._CurrStageNum;
        _Difficulty = MonsterMgr._CurrDifficulty;
        // Clamps to the last wave index. With 10 waves and _CurrentWave already at 10, past the
        // end, the saved wave is 9.
        _CurrentWave = Mathf.Min(MonsterMgr._CurrentWave, MonsterMgr._Waves.Count - 1);
        _GateHP = MonsterMgr._CurrDefenceHP;
        _PlayerMp = GameMgr._PlayerScript._Stat._CurrMp;
        // Adds the seconds since _PlayStartTime to the time already carried in _PlayedTime, so
        // time from an earlier continue is kept. For example, 100 earlier plus Time.time 250 minus
        // a start of 200 gives 150.
        _PlayedTime = Time.time - GameMgr._PlayStartTime + GameMgr._PlayedTime;

        // A fresh list, so a list handed out by an earlier call is left unchanged.
        _Towers = new List<cContinueTower>();
        foreach (TowerAI Placed in GameMgr._TowerMgr._mapPlacedTower.Values)
        {
            // The tower's position is snapped to the grid, then truncated to int for the saved
            // cell.
            Vector3 Pos = cUtility.GetGridPosition(Placed._Trans.position);

            cContinueTower Tower = new cContinueTower();
            Tower._Type = Placed._Base._RTTI;
            Tower._Level = Placed._Base._Stat._Level;
            Tower._PlaceX = (int)Pos.x;
            Tower._PlaceZ = (int)Pos.z;
            Tower._KillCount = Placed._KillCount;
            _Towers.Add(Tower);
        }

        return true;
    }

    // StageDetailUI 의 이어하기 (DontDestroyOnLoad) 가 게임 씬에 도착함 : GameManager.Start 전에
    // 시작 웨이브 (OnSceneStartNofify 가 넣는다) 와 플레이 시간. 다른 씬이면 쓸모 없으니 지운다.
    void OnLevelWasLoaded(int Level)
    {
        // After the first game-scene load has been accepted, later scene loads neither destroy the
        // object nor apply the data again.
        if (_IsRestoring)
        {
            return;
        }

        // The object removes itself when it lands in any other scene, carries no stage, or finds
        // no GameManager to receive the data.
        if ("Scene_GamePlay" != Application.loadedLevelName || !IsExistData() || null == GameManager.s_Inst)
        {
            Destroy(gameObject);
            return;
        }

        // Only the wave and time are handed over here; HP, MP and towers need the stage map, so
        // Update applies them later.
        GameManager.s_Inst._CustomStartWave = _CurrentWave;
        GameManager.s_Inst._PlayedTime = _PlayedTime;
        _IsRestoring = true;
    }

    // 스테이지 맵이 올라온 뒤 : 성문 HP, MP, 타워
    void Update()
    {
        GameManager GameMgr = GameManager.s_Inst;
        // Polls every frame until the stage is loaded, then does all the work in that one frame
        // and destroys itself, so the data is applied once.
        if (!_IsRestoring || null == GameMgr || !GameMgr._StageLoaded)
        {
            return;
        }

        GameMgr._MonsterMgr._CurrDefenceHP = _GateHP;
        GameMgr._PlayerScript._Stat._CurrMp = _PlayerMp;

        // TowerManager.PlaceTower 와 같지만 저장된 레벨로
        TowerManager TowerMgr = GameMgr._TowerMgr;
        foreach (cContinueTower Tower in _Towers)
        {
            // A saved level of 1 reads stat index 0.
            TowerStat Stat = TowerMgr.GetTowerStat(Tower._Type, Tower._Level - 1);
            // A missing stat or a failed clone skips only that tower; the others are still placed.
            GameObject TowerObj = (null == Stat) ? null : TowerMgr._TowerCache.CloneObject(Stat._NameE);
            if (null == TowerObj)
            {
                cUtility.Error("ContinueObject::Update - No Tower ", Tower._Type.ToString(), " Lv", Tower._Level.ToString());
                continue;
            }

            TowerAI NewTower = TowerObj.AddComponent(typeof(TowerAI)) as TowerAI;
            // Placed at the saved grid x and z with y 0.
            if (!NewTower.Initialize(Stat, Tower._Type, new Vector3(Tower._PlaceX, 0.0f, Tower._PlaceZ)))
            {
                GameObject.Destroy(TowerObj);
                continue;
            }

            // Each restored tower gets a new ID from TowerManager; IDs are not part of the saved
            // string.
            NewTower._TowerID = TowerMgr.GetNewTowerID();
            NewTower._KillCount = Tower._KillCount;
            TowerMgr._mapPlacedTower.Add(NewTower._TowerID, NewTower);
        }

        // Destroyed even when some towers were skipped, so a partial restore is not retried.
        Destroy(gameObject);
    }

    public bool IsExistData()
    {
        // ClearData zeroes both values, so a cleared or badly parsed object reports no data.
        return 0 < _Episode && 0 < _Stage;
    }

    // 데이터가 없으면 빈 문자열 (ContinueData.Save 가 파일을 지움)
    public string GetStringForWrite()
    {
        if (!IsExistData())
        {
            return string.Empty;
        }

        // The invariant culture keeps '.' as the decimal mark and adds no group separators, so
        // parsing with the same culture reads the text back on any system locale.
        CultureInfo Inv = CultureInfo.InvariantCulture;
        StringBuilder Builder = new StringBuilder();

        Builder.Append(_Episode.ToString(Inv)).Append(s_VALUE_SEPARATOR);
        Builder.Append(_Stage.ToString(Inv)).Append(s_VALUE_SEPARATOR);
        Builder.Append(((int)_Difficulty).ToString(Inv)).Append(s_VALUE_SEPARATOR);
        Builder.Append(_CurrentWave.ToString(Inv)).Append(s_VALUE_SEPARATOR);
        Builder.Append(_GateHP.ToString(Inv)).Append(s_VALUE_SEPARATOR);
        Builder.Append(_PlayerMp.ToString(Inv)).Append(s_VALUE_SEPARATOR);
        // The "R" round-trip format writes a float that parses back to exactly the same value.
        Builder.Append(_PlayedTime.ToString("R", Inv));

        // Each tower appends one section. A level 2 tower at grid (4, -6) with 12 kills adds
        // ";T,2,4,-6,12", where T is its type's integer.
        foreach (cContinueTower Tower in _Towers)
        {
            Builder.Append(s_SECTION_SEPARATOR);
            Builder.Append(((int)Tower._Type).ToString(Inv)).Append(s_VALUE_SEPARATOR);
            Builder.Append(Tower._Level.ToString(Inv)).Append(s_VALUE_SEPARATOR);
            Builder.Append(Tower._PlaceX.ToString(Inv)).Append(s_VALUE_SEPARATOR);
            Builder.Append(Tower._PlaceZ.ToString(Inv)).Append(s_VALUE_SEPARATOR);
            Builder.Append(Tower._KillCount.ToString(Inv));
        }

        return Builder.ToString();
    }

    // 잘못된 문자열이면 데이터 없음 (IsExistData false)
    public void RestoreFromLoadedString(string Data)
    {
        ClearData();

        // The Trim check also treats a string of only whitespace as no data.
        if (cUtility.IsEmptyString(Data) || 0 >= Data.Trim().Length)
        {
            return;
        }

        try
        {
            CultureInfo Inv = CultureInfo.InvariantCulture;
            // Section 0 holds the game values and every later section holds one tower. A trailing
            // ';' makes an empty section, which splits into one value, fails the count of 5, and
            // clears everything.
            string[] Sections = Data.Trim().Split(s_SECTION_SEPARATOR);

            string[] Values = Sections[0].Split(s_VALUE_SEPARATOR);
            if (s_GAME_VALUE_COUNT != Values.Length)
            {
                throw new FormatException("game value count " + Values.Length.ToString());
            }

            // 실패하면 catch 의 ClearData 가 지운다
            _Episode = int.Parse(Values[0], Inv);
            _Stage = int.Parse(Values[1], Inv);
            int Difficulty = int.Parse(Values[2], Inv);
            // Episode and stage must be positive and the difficulty must lie from Normal to Hell,
            // the same rule IsExistData and UpdateStageClearData apply.
            if (0 >= _Episode || 0 >= _Stage || (int)eDIFFICULTY.Normal > Difficulty || (int)eDIFFICULTY.Hell < Difficulty)
            {
                throw new FormatException("stage " + Sections[0]);
            }
            _Difficulty = (eDIFFICULTY)Difficulty;

            _CurrentWave = int.Parse(Values[3], Inv);
            _GateHP = int.Parse(Values[4], Inv);
            _PlayerMp = int.Parse(Values[5], Inv);
            _PlayedTime = float.Parse(Values[6], NumberStyles.Float, Inv);

            for (int ii = 1; Sections.Length > ii; ++ii)
            {
                string[] TowerValues = Sections[ii].Split(s_VALUE_SEPARATOR);
                if (s_TOWER_VALUE_COUNT != TowerValues.Length)
                {
                    throw new FormatException("tower " + Sections[ii]);
                }

                int Type = int.Parse(TowerValues[0], Inv);
                // A tower type must be a defined eTowerType value other than Error.
                if (!Enum.IsDefined(typeof(eTowerType), Type) || (int)eTowerType.Error == Type)
                {
                    throw new FormatException("tower type " + Sections[ii]);
                }

                cContinueTower Tower = new cContinueTower();
                Tower._Type = (eTowerType)Type;
                Tower._Level = int.Parse(TowerValues[1], Inv);
                Tower._PlaceX = int.Parse(TowerValues[2], Inv);
                Tower._PlaceZ = int.Parse(TowerValues[3], Inv);
                Tower._KillCount = int.Parse(TowerValues[4], Inv);
                _Towers.Add(Tower);
            }
        }
        catch (Exception e)
        {
            cUtility.Error("ContinueObject::RestoreFromLoadedString - Wrong Data! ", e.Message);
            // Clearing again removes fields and towers that were parsed before the failing value,
            // so a bad string never leaves partial data.
            ClearData();
        }
    }

    void ClearData()
    {
        _Episode = 0;
        _Stage = 0;
        _Difficulty = eDIFFICULTY.Normal;
        _CurrentWave = 0;
        _GateHP = 0;
        _PlayerMp = 0;
        _PlayedTime = 0.0f;
        // Replaced with a new list rather than cleared, so a list obtained earlier keeps its
        // contents.
        _Towers = new List<cContinueTower>();
    }
}
