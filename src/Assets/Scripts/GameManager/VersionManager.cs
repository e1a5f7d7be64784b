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
        GameDataDataSetEntity gameDataSet = LoadGameDataSet();

        SaveEntity Entity = new SaveEntity();

        Entity._Language = (int)double.Parse(gameDataSet.cLanguageDefault);
        Entity._IsMute = false;

        Entity._SelectedDifficulty = (int)eDIFFICULTY.Normal;
        Entity._LastSelectedEpisode = s_FIRST_EPISODE;
        Entity._LastSelectedStage = s_FIRST_STAGE;

        Entity._Level = (int)double.Parse(gameDataSet.cStartLevel);
        Entity._CurExp = (int)double.Parse(gameDataSet.cStartExp);
        Entity._CurSp = 0;

        // 스킬은 모두 0 레벨 (SaveEntity 기본값)

        Save._Entity = Entity;
        SaveRank._Entity = new SaveRankEntity();

        return true;
    }

    // 이전 버전이 쓴 세이브를 읽어 그대로 두고, 지금 버전으로 다시 쓴다.
    public static bool CheckSaveData(string OldVersion, GameSaveLoad GameSave, out SaveData Save, out SaveRankData SaveRank)
    {
        string CurVersion = LoadGameDataSet().cVersion;

        // 읽을수 없는 파일은 새 세이브의 기본값으로
        CreateNewSaveData(CurVersion, GameSave._SaveData, GameSave._SaveRankData);
        GameSave.LoadXML();

        // Save, SaveRank 는 GameSave 의 필드 자체일수 있음
        Save = GameSave._SaveData;
        SaveRank = GameSave._SaveRankData;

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

        return gameData.Get(0);
    }
    #endregion	//! Private
}
