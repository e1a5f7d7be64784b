using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 세이브 생성 / 버전업
/// </summary>
public static class VersionManager
{
    public static int s_FIRST_EPISODE = 1;
    public static int s_FIRST_STAGE = 1;

    // 새 세이브: GameData.xml 의 시작값, 첫 스테이지, Normal, 랭크 없음.
    // 넘겨받은 객체를 그 자리에서 초기화 한다. (저장은 호출한 쪽에서 SavePlayer/SaveGame)
    public static bool CreateNewSaveData(string Version, SaveData Save, SaveRankData SaveRank)
    {
        if (null == Save || null == SaveRank)
        {
            cUtility.Error("VersionManager::CreateNewSaveData(", Version, ") - SaveData is null!");
            return false;
        }

        GameDataDataSetEntity gameDataSet = LoadGameDataSet();
        if (null == gameDataSet)
        {
            cUtility.Error("VersionManager::CreateNewSaveData(", Version, ") - GameData Load Failed!");
            return false;
        }

        SaveEntity Entity = new SaveEntity();

        Entity._Language = ParseInt(gameDataSet.cLanguageDefault, (int)eLanguage.English);
        if ((int)eLanguage.English > Entity._Language || (int)eLanguage.Korea < Entity._Language)
        {
            Entity._Language = (int)eLanguage.English;
        }
        Entity._IsMute = false;

        Entity._SelectedDifficulty = (int)eDIFFICULTY.Normal;
        Entity._LastSelectedEpisode = s_FIRST_EPISODE;
        Entity._LastSelectedStage = s_FIRST_STAGE;

        Entity._Level = ParseInt(gameDataSet.cStartLevel, 1);
        if (1 > Entity._Level)
        {
            Entity._Level = 1;
        }
        Entity._CurExp = ParseInt(gameDataSet.cStartExp, 0);
        Entity._CurSp = 0;

        // 스킬은 모두 0 레벨 (SaveEntity 기본값)

        Save._Entity = Entity;
        SaveRank._Entity = new SaveRankEntity();

        return true;
    }

    // 이전 버전이 쓴 세이브를 읽어 그대로 두고, 지금 버전으로 다시 쓴다.
    public static bool CheckSaveData(string OldVersion, GameSaveLoad GameSave, out SaveData Save, out SaveRankData SaveRank)
    {
        // Save, SaveRank 는 GameSave 의 필드 자체일수 있음
        if (null == GameSave)
        {
            Save = null;
            SaveRank = null;
            cUtility.Error("VersionManager::CheckSaveData(", OldVersion, ") - GameSaveLoad is null!");
            return false;
        }

        Save = GameSave._SaveData;
        SaveRank = GameSave._SaveRankData;

        GameDataDataSetEntity gameDataSet = LoadGameDataSet();
        if (null == gameDataSet)
        {
            cUtility.Error("VersionManager::CheckSaveData(", OldVersion, ") - GameData Load Failed!");
            return false;
        }
        string CurVersion = gameDataSet.cVersion;

        // 이전 세이브에 없는 값의 기본값
        SaveData NewSave = new SaveData();
        SaveRankData NewSaveRank = new SaveRankData();
        if (!CreateNewSaveData(CurVersion, NewSave, NewSaveRank))
        {
            return false;
        }

        SaveData OldSave;
        if (GameSaveLoad.ReadXML(GameSaveLoad.s_SAVEDATA_FILENAME, out OldSave) && null != OldSave._Entity)
        {
            SaveEntity Old = OldSave._Entity;
            SaveEntity Default = NewSave._Entity;

            if ((int)eLanguage.English > Old._Language || (int)eLanguage.Korea < Old._Language)
            {
                Old._Language = Default._Language;
            }
            if ((int)eDIFFICULTY.Normal > Old._SelectedDifficulty || (int)eDIFFICULTY.Hell < Old._SelectedDifficulty)
            {
                Old._SelectedDifficulty = Default._SelectedDifficulty;
            }
            if (0 >= Old._LastSelectedEpisode || 0 >= Old._LastSelectedStage)
            {
                Old._LastSelectedEpisode = Default._LastSelectedEpisode;
                Old._LastSelectedStage = Default._LastSelectedStage;
            }
            if (1 > Old._Level)
            {
                Old._Level = Default._Level;
                Old._CurExp = Default._CurExp;
            }

            NewSave = OldSave;
        }

        SaveRankData OldSaveRank;
        if (GameSaveLoad.ReadXML(GameSaveLoad.s_SAVERANKDATA_FILENAME, out OldSaveRank) && null != OldSaveRank._Entity)
        {
            if (null == OldSaveRank._Entity._Clears)
            {
                OldSaveRank._Entity._Clears = new List<SaveRankStageEntity>();
            }

            NewSaveRank = OldSaveRank;
        }

        Save = NewSave;
        SaveRank = NewSaveRank;
        GameSave._SaveData = NewSave;
        GameSave._SaveRankData = NewSaveRank;

        if (!GameSave.SavePlayer(CurVersion))
        {
            cUtility.Error("VersionManager::CheckSaveData(", OldVersion, ") - SavePlayer(", CurVersion, ") Failed!");
            return false;
        }
        if (!GameSave.SaveGame(CurVersion))
        {
            cUtility.Error("VersionManager::CheckSaveData(", OldVersion, ") - SaveGame(", CurVersion, ") Failed!");
            return false;
        }

        return true;
    }

    #region Private
    static GameDataDataSetEntity LoadGameDataSet()
    {
        GameData gameData = new GameData();
        gameData.Load();

        if (null == gameData._Data || null == gameData._Data.Data || 0 >= gameData.GetSize())
        {
            return null;
        }

        return gameData.Get(0);
    }

    static int ParseInt(string Str, int Default)
    {
        double Value;
        if (cUtility.IsEmptyString(Str) || !double.TryParse(Str, out Value))
        {
            return Default;
        }

        return (int)Value;
    }
    #endregion	//! Private
}
