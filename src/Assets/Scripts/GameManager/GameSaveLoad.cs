/*
 * Holds the player save and the clear-record save in memory as XML-serialized objects and moves
 * each to and from its own file in persistentDataPath. Initialize sets empty defaults, and LoadXML
 * replaces each object only when its file reads. The Update methods change the in-memory entities
 * without writing anything. SavePlayer and SaveGame each write one file and then the version
 * through VersionData. Clear records are found by FindClear, which returns the first record
 * matching an episode, stage and difficulty.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// 플레이어 세이브 (persistentDataPath/SaveData.xml)
/// </summary>
[XmlRoot("SaveData")]
public class SaveData
{
    /// <summary>
    /// Everything is stored as attributes of one Entity element. An attribute missing from the file
    /// leaves its field at its default, 0 or false.
    /// </summary>
    [XmlElement("Entity")]
    public SaveEntity _Entity = new SaveEntity();
}

public class SaveEntity
{
    // 옵션
    [XmlAttribute("Language")]
    public int _Language;                   // eLanguage
    [XmlAttribute("IsMute")]
    public bool _IsMute;

    // 마지막으로 고른 스테이지
    [XmlAttribute("SelectedDifficulty")]
    public int _SelectedDifficulty;         // eDIFFICULTY
    [XmlAttribute("LastSelectedEpisode")]
    public int _LastSelectedEpisode;
    [XmlAttribute("LastSelectedStage")]
    public int _LastSelectedStage;

    // 레벨
    [XmlAttribute("Level")]
    public int _Level;
    [XmlAttribute("CurExp")]
    public int _CurExp;
    [XmlAttribute("CurSp")]
    public int _CurSp;

    // 스킬 레벨
    [XmlAttribute("SkillInsite")]
    public int _SkillInsite;
    [XmlAttribute("SkillMight")]
    public int _SkillMight;
    [XmlAttribute("SkillHast")]
    public int _SkillHast;
    [XmlAttribute("SkillHolyFreeze")]
    public int _SkillHolyFreeze;
    [XmlAttribute("SkillMeteor")]
    public int _SkillMeteor;
    [XmlAttribute("SkillIceStone")]
    public int _SkillIceStone;
    [XmlAttribute("SkillShuffle")]
    public int _SkillShuffle;
}

/// <summary>
/// 스테이지 클리어 세이브 (persistentDataPath/SaveRankData.xml)
/// </summary>
[XmlRoot("SaveRankData")]
public class SaveRankData
{
    [XmlElement("Entity")]
    public SaveRankEntity _Entity = new SaveRankEntity();
}

public class SaveRankEntity
{
    // 마지막으로 클리어한 스테이지 (가장 뒤의 것)
    [XmlAttribute("LastClearEpisode")]
    public int _LastClearEpisode;
    [XmlAttribute("LastClearStage")]
    public int _LastClearStage;

    // 스테이지, 난이도별 최고 랭크
    [XmlArray("Clears"), XmlArrayItem("Clear")]
    public List<SaveRankStageEntity> _Clears = new List<SaveRankStageEntity>();
}

/// <summary>
/// UpdateStageClearData creates at most one record for each episode, stage and difficulty and
/// updates it in place after that.
/// </summary>
public class SaveRankStageEntity
{
    [XmlAttribute("Episode")]
    public int _Episode;
    [XmlAttribute("Stage")]
    public int _Stage;
    [XmlAttribute("Difficulty")]
    public int _Difficulty;                 // eDIFFICULTY
    [XmlAttribute("Rank")]
    public int _Rank;                       // eRANK
    [XmlAttribute("ClearTime")]
    public float _ClearTime;
}

/// <summary>
/// 세이브 로드/저장
/// </summary>
public class GameSaveLoad
{
    public static string s_SAVEDATA_FILENAME = "SaveData.xml";
    public static string s_SAVERANKDATA_FILENAME = "SaveRankData.xml";

    // VersionManager.CheckSaveData 에 out 으로 넘어가므로 필드여야 함
    public SaveData _SaveData;
    public SaveRankData _SaveRankData;

    public VersionData _VersionData;


    /// <summary>
    /// Must run before any Update or Get method, because those use _SaveData and _SaveRankData
    /// without a null check.
    /// </summary>
    public bool Initialize(VersionData Version)
    {
        _VersionData = Version;
        _SaveData = new SaveData();
        _SaveRankData = new SaveRankData();

        return true;
    }

    // 둘다 읽어야 true
    public bool LoadXML()
    {
        SaveData Save;
        SaveRankData SaveRank;

        bool IsLoaded = true;

        // The two files are read independently. If only SaveData.xml reads, it replaces _SaveData,
        // _SaveRankData keeps its defaults, and LoadXML returns false.
        if (ReadXML(s_SAVEDATA_FILENAME, out Save))
        {
            _SaveData = Save;
        }
        else
        {
            IsLoaded = false;
        }

        if (ReadXML(s_SAVERANKDATA_FILENAME, out SaveRank))
        {
            _SaveRankData = SaveRank;
        }
        else
        {
            IsLoaded = false;
        }

        return IsLoaded;
    }

    // 플레이어 세이브 + 버전
    public bool SavePlayer(string Version)
    {
        if (!WriteXML(s_SAVEDATA_FILENAME, _SaveData))
        {
            cUtility.Error("GameSaveLoad::SavePlayer - WriteXML(", s_SAVEDATA_FILENAME, ") Failed!");
            return false;
        }

        // The version is written only after the save file succeeded, and its result becomes the
        // return value.
        return _VersionData.Save(Version);
    }

    // 랭크 세이브 + 버전
    public bool SaveGame(string Version)
    {
        if (!WriteXML(s_SAVERANKDATA_FILENAME, _SaveRankData))
        {
            cUtility.Error("GameSaveLoad::SaveGame - WriteXML(", s_SAVERANKDATA_FILENAME, ") Failed!");
            return false;
        }

        // As in SavePlayer, a failed rank write skips the version save.
        return _VersionData.Save(Version);
    }

    #region Update
    public void UpdateSoundData(bool IsMute)
    {
        _SaveData._Entity._IsMute = IsMute;
    }

    public void UpdateLanguageData(ResourceData Resource, eLanguage Language)
    {
        // Sets both the saved value and the ResourceData's current language.
        _SaveData._Entity._Language = (int)Language;
        Resource._eLanguage = Language;
    }

    public void UpdateSelectStageData(int Episode, int Stage, eDIFFICULTY Difficulty)
    {
        _SaveData._Entity._LastSelectedEpisode = Episode;
        _SaveData._Entity._LastSelectedStage = Stage;
        // Enums are stored as their integers so the XML attributes stay plain numbers.
        _SaveData._Entity._SelectedDifficulty = (int)Difficulty;
    }

    public void UpdateLevel(int Level, int CurExp, int CurSp)
    {
        _SaveData._Entity._Level = Level;
        _SaveData._Entity._CurExp = CurExp;
        _SaveData._Entity._CurSp = CurSp;
    }

    public void UpdateSkillData(int Insite, int Might, int Haste, int HolyFreeze, int Meteor, int IceStone, int Shuffle)
    {
        _SaveData._Entity._SkillInsite = Insite;
        _SaveData._Entity._SkillMight = Might;
        _SaveData._Entity._SkillHast = Haste;
        _SaveData._Entity._SkillHolyFreeze = HolyFreeze;
        _SaveData._Entity._SkillMeteor = Meteor;
        _SaveData._Entity._SkillIceStone = IceStone;
        _SaveData._Entity._SkillShuffle = Shuffle;
    }

    // 클리어 기록: 더 좋은 랭크(같으면 더 빠른 시간)만 남김
    public void UpdateStageClearData(eDIFFICULTY Difficulty, int Episode, int Stage, int Rank, float ClearTime)
    {
        // Bad input is rejected before anything is changed.
        if (eDIFFICULTY.Normal > Difficulty || eDIFFICULTY.Hell < Difficulty || 0 >= Episode || 0 >= Stage)
        {
            cUtility.Error("GameSaveLoad::UpdateStageClearData - Wrong Stage! Episode:", Episode.ToString(), " Stage:", Stage.ToString(), " Difficulty:", Difficulty.ToString());
            return;
        }

        // The last clear compares episode first, then stage. If the last clear is (2, 5), clearing
        // (2, 3) leaves it, and clearing (3, 1) moves it to (3, 1).
        SaveRankEntity Entity = _SaveRankData._Entity;

        // 마지막 클리어 스테이지는 더 뒤의 스테이지일때만 갱신
        if (Episode > Entity._LastClearEpisode || (Episode == Entity._LastClearEpisode && Stage > Entity._LastClearStage))
        {
            Entity._LastClearEpisode = Episode;
            Entity._LastClearStage = Stage;
        }

        // 랭크가 없으면 (eRANK.Error) 남길 기록이 없음
        if (!IsValidRank(Rank))
        {
            return;
        }

        // The last-clear stage is updated even for a clear without a rank; only the per-difficulty
        // record needs a valid rank.
        SaveRankStageEntity Clear = FindClear(Episode, Stage, Difficulty);
        if (null == Clear)
        {
            Clear = new SaveRankStageEntity();
            Clear._Episode = Episode;
            Clear._Stage = Stage;
            Clear._Difficulty = (int)Difficulty;
            // A new record starts with an invalid rank, so the check below always stores the first
            // real result.
            Clear._Rank = (int)eRANK.Error;
            Entity._Clears.Add(Clear);
        }

        // A lower rank number is better, since IsValidRank accepts S up to D. If A is stored, a
        // new S replaces it, a new A at 95.0 replaces one at 102.5, and a new B leaves it
        // unchanged.
        if (!IsValidRank(Clear._Rank) || Rank < Clear._Rank || (Rank == Clear._Rank && ClearTime < Clear._ClearTime))
        {
            Clear._Rank = Rank;
            Clear._ClearTime = ClearTime;
        }
    }
    #endregion	//! Update

    #region Get
    public void GetStageClearRank(int Episode, int Stage, out eRANK NormalRank, out eRANK HardRank, out eRANK HellRank)
    {
        float NormalTime;
        float HardTime;
        float HellTime;

        // Same lookup as the longer overload, with the clear times discarded.
        GetStageClearRank(Episode, Stage, out NormalRank, out HardRank, out HellRank, out NormalTime, out HardTime, out HellTime);
    }

    // 클리어 한적 없으면 eRANK.Error, 0
    public void GetStageClearRank(int Episode, int Stage, out eRANK NormalRank, out eRANK HardRank, out eRANK HellRank, out float NormalTime, out float HardTime, out float HellTime)
    {
        // Each difficulty is looked up separately; one without a record gives Error and 0 without
        // affecting the others.
        GetClear(Episode, Stage, eDIFFICULTY.Normal, out NormalRank, out NormalTime);
        GetClear(Episode, Stage, eDIFFICULTY.Hard, out HardRank, out HardTime);
        GetClear(Episode, Stage, eDIFFICULTY.Hell, out HellRank, out HellTime);
    }
    #endregion	//! Get

    #region File
    // persistentDataPath 의 XML 파일 읽기. 파일이 없으면 조용히 false
    public static bool ReadXML<T>(string FileName, out T Data) where T : class
    {
        // Set first, so Data is null on every false return.
        Data = null;

        string FilePath = Path.Combine(Application.persistentDataPath, FileName);
        // A missing file is the normal first-run case, so no error is logged.
        if (!File.Exists(FilePath))
        {
            return false;
        }

        try
        {
            string xmlText = File.ReadAllText(FilePath);
            XmlSerializer deserializer = new XmlSerializer(typeof(T));
            StringReader textReader = new StringReader(xmlText);
            Data = deserializer.Deserialize(textReader) as T;
        }
        catch (Exception e)
        {
            cUtility.Error("GameSaveLoad::ReadXML(", FilePath, ") Failed! ", e.Message);
            Data = null;
            return false;
        }

        return true;
    }

    // persistentDataPath 에 XML 파일 쓰기
    public static bool WriteXML<T>(string FileName, T Data) where T : class
    {
        // A null object returns false without logging or touching the file.
        if (null == Data)
        {
            return false;
        }

        string FilePath = Path.Combine(Application.persistentDataPath, FileName);

        try
        {
            Directory.CreateDirectory(Application.persistentDataPath);

            XmlSerializer serializer = new XmlSerializer(typeof(T));
            XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
            // An empty prefix with an empty namespace keeps the serializer from adding its default
            // xsi and xsd namespace declarations to the root element.
            ns.Add(string.Empty, string.Empty);

            // False means overwrite, so the file holds only the new XML.
            using (StreamWriter textWriter = new StreamWriter(FilePath, false))
            {
                serializer.Serialize(textWriter, Data, ns);
            }
        }
        catch (Exception e)
        {
            cUtility.Error("GameSaveLoad::WriteXML(", FilePath, ") Failed! ", e.Message);
            return false;
        }

        return true;
    }
    #endregion	//! File

    #region Private
    /// <summary>
    /// Accepts S through D inclusive; eRANK.Error and any other value count as no rank.
    /// </summary>
    static bool IsValidRank(int Rank)
    {
        return (int)eRANK.S <= Rank && (int)eRANK.D >= Rank;
    }

    SaveRankStageEntity FindClear(int Episode, int Stage, eDIFFICULTY Difficulty)
    {
        // A linear scan that returns the first match.
        foreach (SaveRankStageEntity Clear in _SaveRankData._Entity._Clears)
        {
            if (Clear._Episode == Episode && Clear._Stage == Stage && Clear._Difficulty == (int)Difficulty)
            {
                return Clear;
            }
        }

        return null;
    }

    void GetClear(int Episode, int Stage, eDIFFICULTY Difficulty, out eRANK Rank, out float ClearTime)
    {
        // These defaults are returned whenever no valid record is found.
        Rank = eRANK.Error;
        ClearTime = 0.0f;

        SaveRankStageEntity Clear = FindClear(Episode, Stage, Difficulty);
        // A record whose rank is invalid is reported as not cleared, with time 0.
        if (null != Clear && IsValidRank(Clear._Rank))
        {
            Rank = (eRANK)Clear._Rank;
            ClearTime = Clear._ClearTime;
        }
    }
    #endregion	//! Private
}
