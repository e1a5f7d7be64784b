/*
 * Holds the XML tables and save data that the scenes share. Each InitializeFor method loads only
 * what its scene needs and skips any table that is already non-null, so data loaded once stays for
 * later calls. Save loading always follows the same order: create GameSaveLoad and VersionData,
 * initialize the save with the version object, load the version file, then load the save. The main
 * menu variant also creates a new save when the version file does not load, and upgrades the save
 * when its version differs. The text tables write their strings into scene TextMesh objects in the
 * chosen language.
 */
using UnityEngine;

/// <summary>
/// 공통리소스
/// </summary>
public class ResourceData
{
	/////////////////////////////////////////////////////////////////////////////////
	//  맴버변수
	/////////////////////////////////////////////////////////////////////////////////
#region Member
	
	//XMLSheet
	public GameData _XMLGameData;
	public MonsterList _XMLMonsterList;
    public PlayerTable _XMLPlayerTable;
    public SkillList _XMLSkillList;
    public TowerList _XMLTowerList;
    /// <summary>
    /// Supplies the gate HP that MonsterManager.Initialize looks up by episode and stage.
    /// </summary>
    public StageList _XMLStageList;//stage정보
    public WaveList _XMLWaveList;//웨이브 정보..
    /// <summary>
    /// Game play loads only the wave table for the selected difficulty; stage select loads all
    /// three.
    /// </summary>
    public WaveList_Hard _XMLWaveList_Hard;//웨이브 정보..
    public WaveList_Hell _XMLWaveList_Hell;//웨이브 정보..

    public TextTutorial _XMLTextTutorial;
    public TextGame _XMLTextGame;
    public TextStageSelect _XMLTextStageSelect;

    /// <summary>
    /// Source of the selected difficulty and the language; it must be loaded before either is read.
    /// </summary>
    public GameSaveLoad _XMLSave;
    public ContinueData _ContinueData;

    public VersionData _XMLVersion;
    /// <summary>
    /// Taken from the first game data row and refreshed on every InitializeFor call. It is the
    /// version new or upgraded saves are written against.
    /// </summary>
    public string _LastVersionStr;

    /// <summary>
    /// Set only when the save is first loaded, so later calls keep the earlier value.
    /// </summary>
    public eLanguage _eLanguage;

#endregion	//! Member



    /// <summary>
    /// Order matters: the save must load before the difficulty switch and the text loop, since both
    /// read values from it.
    /// </summary>
    public bool InitializeForGamePlay()
    {
        if (_XMLGameData == null)
        {
            _XMLGameData = new GameData();
            _XMLGameData.Load();
        }
        // Row 0 of the game data table holds the version string.
        _LastVersionStr = _XMLGameData.Get(0).cVersion;//완전 초기화 때 저장될 버전넘버

        if (_XMLMonsterList == null)
        {
            _XMLMonsterList = new MonsterList();
            _XMLMonsterList.Load();
        }

        if (_XMLPlayerTable == null)
        {
            _XMLPlayerTable = new PlayerTable();
            _XMLPlayerTable.Load();
        }

        if (_XMLSkillList == null)
        {
            _XMLSkillList = new SkillList();
            _XMLSkillList.Load();
        }

        if (_XMLTowerList == null)
        {
            _XMLTowerList = new TowerList();
            _XMLTowerList.Load();
        }

        if (_XMLSave == null)
        {
            _XMLSave = new GameSaveLoad();

            _XMLVersion = new VersionData();
            _XMLVersion.Initialize();

            // The save object is initialized with the version object before either file is loaded.
            if (!_XMLSave.Initialize(_XMLVersion))
            {
                cUtility.Error("ResourceData::Initialize() - GameSaveLoad.Initialize() Failed!");
                return false;
            }

            if (false == (_XMLVersion.LoadXML()))
            {
                cUtility.Error("ResourceData::Initialize() - _XMLVersion.LoadXML Failed!!");
                return false;
            }
            if (false == (_XMLSave.LoadXML()))
            {
                cUtility.Error("ResourceData::Initialize() - _XMLSave.LoadXML Failed!!");
                return false;
            }
            _eLanguage = (eLanguage)_XMLSave._SaveData._Entity._Language;
        }

        if (_XMLStageList == null)
        {
            _XMLStageList = new StageList();
            _XMLStageList.Load();
        }

        // A difficulty outside the three cases loads no wave table, and
        // MonsterManager.InitWaveData then fails.
        switch ((eDIFFICULTY)(_XMLSave._SaveData._Entity._SelectedDifficulty))
        {
            case eDIFFICULTY.Normal:
                if (_XMLWaveList == null)
                {
                    _XMLWaveList = new WaveList();
                    _XMLWaveList.Load();
                }
                break;


            case eDIFFICULTY.Hard:
                if (_XMLWaveList_Hard == null)
                {
                    _XMLWaveList_Hard = new WaveList_Hard();
                    _XMLWaveList_Hard.Load();
                }
                break;

            case eDIFFICULTY.Hell:
                if (_XMLWaveList_Hell == null)
                {
                    _XMLWaveList_Hell = new WaveList_Hell();
                    _XMLWaveList_Hell.Load();
                }
                break;
        }

        //게임용 글자핸들링
        if (_XMLTextGame == null)
        {
            _XMLTextGame = new TextGame();
            _XMLTextGame.Load();

            for (int ii = 0; _XMLTextGame.GetSize() > ii; ++ii)
            {
                string TargetText = string.Empty;
                string TargetObj = _XMLTextGame.GetTargetObject(ii);


                // Any other language leaves TargetText empty, which blanks the mesh.
                switch (_eLanguage)
                {
                    case eLanguage.English:
                        TargetText = _XMLTextGame.GetEn(ii);
                        break;

                    case eLanguage.Korea:
                        TargetText = _XMLTextGame.GetKo(ii);
                        break;
                    default:
                        break;
                }



                // Each row names a scene object that must exist and carry a TextMesh.
                TextMesh Mesh = GameObject.Find(TargetObj).GetComponent<TextMesh>();
                cUtility.Assert(null != Mesh);

                Mesh.text = TargetText;
            }
        }

        return true;
    }

    /// <summary>
    /// Loads every difficulty's wave table regardless of the saved selection.
    /// </summary>
    public bool InitializeForStageSelect()
    {
        if (_XMLGameData == null)
        {
            _XMLGameData = new GameData();
            _XMLGameData.Load();
        }
        _LastVersionStr = _XMLGameData.Get(0).cVersion;//완전 초기화 때 저장될 버전넘버

        if (_XMLSave == null)
        {
            _XMLSave = new GameSaveLoad();

            _XMLVersion = new VersionData();
            _XMLVersion.Initialize();

            if (!_XMLSave.Initialize(_XMLVersion))
            {
                cUtility.Error("ResourceData::Initialize() - GameSaveLoad.Initialize() Failed!");
                return false;
            }

            if (false == (_XMLVersion.LoadXML()))
            {
                cUtility.Error("ResourceData::Initialize() - _XMLVersion.LoadXML Failed!!");
                return false;
            }
            if (false == (_XMLSave.LoadXML()))
            {
                cUtility.Error("ResourceData::Initialize() - _XMLSave.SaveGame Failed!!");
                return false;
            }
            _eLanguage = (eLanguage)_XMLSave._SaveData._Entity._Language;
        }


        if (_XMLStageList == null)
        {
            _XMLStageList = new StageList();
            _XMLStageList.Load();
        }


        if (_XMLWaveList == null)
        {
            _XMLWaveList = new WaveList();
            _XMLWaveList.Load();
        }

        if (_XMLWaveList_Hard == null)
        {
            _XMLWaveList_Hard = new WaveList_Hard();
            _XMLWaveList_Hard.Load();
        }

        if (_XMLWaveList_Hell == null)
        {
            _XMLWaveList_Hell = new WaveList_Hell();
            _XMLWaveList_Hell.Load();
        }

        if (_XMLTextStageSelect == null)
        {
            _XMLTextStageSelect = new TextStageSelect();
            _XMLTextStageSelect.Load();
        }

        return true;
    }

    /// <summary>
    /// Only here is a save created when none exists, and upgraded when its version differs.
    /// </summary>
    public bool InitializeForMainMenu()
    {
        if (_XMLGameData == null)
        {
            _XMLGameData = new GameData();
            _XMLGameData.Load();
        }
        _LastVersionStr = _XMLGameData.Get(0).cVersion;//완전 초기화 때 저장될 버전넘버


        if (_XMLSave == null)
        {
            _XMLSave = new GameSaveLoad();

            _XMLVersion = new VersionData();
            _XMLVersion.Initialize();

            if (!_XMLSave.Initialize(_XMLVersion))
            {
                cUtility.Error("ResourceData::Initialize() - GameSaveLoad.Initialize() Failed!");
                return false;
            }
            
            // If the version file does not load, the save objects go to
            // VersionManager.CreateNewSaveData, and the player and game files are written tagged
            // with _LastVersionStr. This branch does not call _XMLSave.LoadXML.
            if (false == (_XMLVersion.LoadXML()))
            {
                if (!VersionManager.CreateNewSaveData(_LastVersionStr, _XMLSave._SaveData, _XMLSave._SaveRankData))
                {
                    cUtility.Error("ResourceData::Initialize() - VersionManager.CreateNewSaveData Failed!!");
                    return false;
                }
                if (false == (_XMLSave.SavePlayer(_LastVersionStr)))
                {
                    cUtility.Error("ResourceData::Initialize() - _XMLSave.SavePlayer Failed!!");
                    return false;
                }
                if (false == (_XMLSave.SaveGame(_LastVersionStr)))
                {
                    cUtility.Error("ResourceData::Initialize() - _XMLSave.SaveGame Failed!!");
                    return false;
                }
            }
            else
            {
                // On a version mismatch, the upgrade writes its results straight into _XMLSave's
                // data fields. The reload below then runs whether or not an upgrade happened.
                if (_LastVersionStr != _XMLVersion._Ver._Version)//버전이 다를경우
                {
                    if (!VersionManager.CheckSaveData(_XMLVersion._Ver._Version, _XMLSave, out _XMLSave._SaveData, out _XMLSave._SaveRankData))
                    {
                        cUtility.Error("Upgrade SaveData Failed!! CurVer:" + _XMLVersion._Ver._Version + " TargetVer:" + _LastVersionStr);
                        return false;
                    }
                }

                if (false == (_XMLSave.LoadXML()))
                {
                    cUtility.Error("ResourceData::Initialize() - _XMLSave.SaveGame Failed!!");
                    return false;
                }
            }
            _eLanguage = (eLanguage)_XMLSave._SaveData._Entity._Language;
        }

        return true;
    }


    public bool InitializeForTutorial()
    {
        if (_XMLGameData == null)
        {
            _XMLGameData = new GameData();
            _XMLGameData.Load();
        }
        _LastVersionStr = _XMLGameData.Get(0).cVersion;//완전 초기화 때 저장될 버전넘버

        if (_XMLSave == null)
        {
            _XMLSave = new GameSaveLoad();

            _XMLVersion = new VersionData();
            _XMLVersion.Initialize();

            if (!_XMLSave.Initialize(_XMLVersion))
            {
                cUtility.Error("ResourceData::Initialize() - GameSaveLoad.Initialize() Failed!");
                return false;
            }
            if (false == (_XMLVersion.LoadXML()))
            {
                cUtility.Error("ResourceData::Initialize() - _XMLVersion.LoadXML Failed!!");
                return false;
            }
            if (false == (_XMLSave.LoadXML()))
            {
                cUtility.Error("ResourceData::Initialize() - _XMLSave.SaveGame Failed!!");
                return false;
            }
            _eLanguage = (eLanguage)_XMLSave._SaveData._Entity._Language;
        }

        // Same language handling as the game text in InitializeForGamePlay, applied to the
        // tutorial table.
        if (_XMLTextTutorial == null)
        {
            _XMLTextTutorial = new TextTutorial();
            _XMLTextTutorial.Load();

            for (int ii = 0; _XMLTextTutorial.GetSize() > ii; ++ii)
            {
                string TargetText = string.Empty;
                string TargetObj = _XMLTextTutorial.GetTargetObject(ii);

                switch (_eLanguage)
                {
                    case eLanguage.English:
                        TargetText = _XMLTextTutorial.GetEn(ii);
                        break;

                    case eLanguage.Korea:
                        TargetText = _XMLTextTutorial.GetKo(ii);
                        break;
                    default:
                        break;
                }


                TextMesh Mesh = GameObject.Find(TargetObj).GetComponent<TextMesh>();
                cUtility.Assert(null != Mesh);

                Mesh.text = TargetText;
            }
        }

        return true;
    }

    /// <summary>
    /// Creates the holder on first use; the result is whatever ContinueData.Load returns.
    /// </summary>
    public bool LoadContinueData()
    {
        if (_ContinueData == null)
        {
            _ContinueData = new ContinueData();
            _ContinueData.Initialize();
        }

        return _ContinueData.Load();
    }

    /// <summary>
    /// Passing true writes an empty string. Passing false builds the data through a new
    /// ContinueObject GameObject and writes its serialized string.
    /// </summary>
    public void SaveContinueData(bool IsRemoveContinue)
    {
        if (_ContinueData == null)
        {
            _ContinueData = new ContinueData();
            _ContinueData.Initialize();
        }

        string TmpString = string.Empty;
        if (!IsRemoveContinue)
        {
            GameObject TmpObj = new GameObject(ContinueObject.s_CONTINUEOBJ_NAME);
            ContinueObject Script = TmpObj.AddComponent<ContinueObject>();
            if (!Script.CreateGameSaveData())
            {
                cUtility.Assert(false);//테스트.
            }

            TmpString = Script.GetStringForWrite();
        }

        _ContinueData.Save(TmpString);
    }
}
