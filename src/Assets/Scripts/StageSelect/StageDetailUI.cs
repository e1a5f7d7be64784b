/*
 * Drives the stage detail popup of the stage select screen. SetPopup fills it from the save data
 * and the stage list, and Update shows or hides it based on whether _Episode and _Stage are both
 * positive. Difficulty buttons step _SelectedDifficulty, and SetDifficultyInfomation redraws
 * levels, clear time and rank, then gates the start button on the rank required for Hard or Hell.
 * A start is only scheduled: SetStageLoad saves the choice, and Update loads the gameplay scene
 * once _GameStartTime passes. Continue data lives in a named ContinueObject that Initialize
 * creates, and its presence in the scene decides what the start and confirmation handlers do.
 */
using UnityEngine;

public class StageDetailUI : Screen2D
{
	/// <summary>
	/// Seconds between a confirmed start and the gameplay scene load in Update.
	/// </summary>
	public static float					s_GAMESTART_INTERVAL		= 3.0f;
	/// <summary>
	/// Seconds between pressing cancel and Update clearing _Episode and _Stage, which hides the
	/// popup.
	/// </summary>
	public static float					s_CLOSEPOPUP_INTERVAL		= 0.7f;

	public static Vector3				s_UI_HIDEPOS				= new Vector3( -2512.0f, 384.0f, -10.0f );
	public static Vector3				s_UI_SHOWPOS				= new Vector3( -512.0f, 384.0f, -10.0f );

	public static Color					s_DISABLE_COLOR				= new Color( 1.0f, 1.0f, 1.0f, 0.4f );
	public static Color					s_ENABLE_COLOR				= new Color( 1.0f, 1.0f, 1.0f, 1.0f );

	public static string				s_STAGE_NAME_STR			= " - ";
	public static string				s_REMINDLV_STR				= "~";
	public static string				s_TIME_IDENTIFIER			= ":";
	
	public Transform					_Trans;

	public Button2D						_btnNextDifficulty;
	public Button2D						_btnPrevDifficulty;
	public Button2D						_btnStart;
	public Button2D						_btnCancel;
	public Button2D						_btnContinue;

	public TextMesh						_txtStage;
	public TextMesh						_txtRemindLv;
	public TextMesh						_txtSysMsg;
	public TextMesh						_txtClearTime;

	public Element2D					_staNormal;
	public Element2D					_staHard;
	public Element2D					_staHell;

	public Transform					_RankS;
	public Transform					_RankA;
	public Transform					_RankB;
	public Transform					_RankC;
	public Transform					_RankD;

	/// <summary>
	/// _Episode and _Stage above zero mean the popup is shown; Update hides it as soon as either is
	/// zero or less.
	/// </summary>
	public int							_Episode;
	public int							_Stage;
	public eDIFFICULTY					_SelectedDifficulty;
	public int							_RemindMinLv;
	public int							_RemindMaxLv;
	public int							_HardRemindMinLv;
	public int							_HardRemindMaxLv;
	public int							_HellRemindMinLv;
	public int							_HellRemindMaxLv;
	public float						_CloseTime;
	public eRANK						_ClearRank;
	public eRANK						_HardClearRank;
	public eRANK						_HellClearRank;
	public float						_LastClearTime;
	public float						_LastHardClearTime;
	public float						_LastHellClearTime;
	public eRANK						_HardReqRank;
	public eRANK						_HellReqRank;
	/// <summary>
	/// Time.time at which Update loads the gameplay scene; zero means no start is scheduled.
	/// </summary>
	public float						_GameStartTime;
	/// <summary>
	/// Set once a start is scheduled; from then on SetPopup and the button handlers ignore input.
	/// </summary>
	public bool							_bGameStarting;

	public string						_HellHelpMsg				= string.Empty;
	
	public string						_ContinueExistMsg			= string.Empty;
	public string						_ContinueMsg				= string.Empty;
	public string						_ContinueRemoveMsg			= string.Empty;


	protected override void	Init()
	{
		// Registers the buttons, parks the popup at the hidden position with rendering off, and
		// prepares click sound paths; a sound registration failure only raises an assert.
		ClearClearDatas();
		_btnNextDifficulty.AddEventListener ( "press", OnNextDifficulty );
		_btnPrevDifficulty.AddEventListener ( "press", OnPrevDifficulty );
		_btnStart.AddEventListener( "press", OnStart );
		_btnCancel.AddEventListener ( "press", OnCancel );
		_btnContinue.AddEventListener( "press", OnContinue );

		_Trans				= transform;
		_Trans.position		= s_UI_HIDEPOS;
		
		cUtility.EnableRender( _Trans, false );

		_txtSysMsg.text		= string.Empty;
		
		if( !InitButtonSounds() )
		{
			cUtility.Assert( false );
		}

		_GameStartTime		= 0.0f;
		_bGameStarting		= false;
	}


	public void		Initialize()
	{
		// Always true once the code gets past the ContinueObject check below, so the text loading
		// only runs when continue data exists.
		bool	isExistProc		= false;

		// Without loadable continue data, the continue button is disabled, hidden and moved far
		// along the x axis, and none of the continue texts are loaded.
		if( !StageSelecUIManager.s_Inst._ResourceMgr.LoadContinueData() )
		{
			_btnContinue.Disable();
			_btnContinue.renderer.enabled		= false;
			_btnContinue.transform.localPosition	= new Vector3( -5000.0f, 0.0f, 0.0f );
			return;
		}

		// The object is found by name later on in OnStart and OnPopupYESClicked, so its name is
		// what marks continue data as present.
		GameObject		obj			= new GameObject( ContinueObject.s_CONTINUEOBJ_NAME );
		ContinueObject	contentInfo	= obj.AddComponent<ContinueObject>();
		contentInfo.RestoreFromLoadedString( StageSelecUIManager.s_Inst._ResourceMgr._ContinueData._strData );

		if( contentInfo.IsExistData() )
		{

			_btnContinue.Enable();
			_btnContinue.renderer.enabled		= true;
		}
		else
		{
			_btnContinue.Disable();
			_btnContinue.renderer.enabled		= false;
			_btnContinue.transform.localPosition	= new Vector3( -5000.0f, 0.0f, 0.0f );
			Destroy( obj );
			return;
		}

		// Kept across scene loads so the continue data outlives this scene.
		DontDestroyOnLoad( obj );

		isExistProc		= true;

		if( isExistProc )
		{
			ResourceData	resouceMgr		= StageSelecUIManager.s_Inst._ResourceMgr;
			int				textDataSize	= resouceMgr._XMLTextStageSelect.GetSize();

			for( int i = 0; textDataSize > i; ++i )
			{
				TextStageSelectDataSetEntity	textEntity	= resouceMgr._XMLTextStageSelect.Get( i );

				// Indices are stored as numeric strings, so they are parsed as double and
				// truncated; for example "3.0" becomes 3.
				int				index			= (int)double.Parse( textEntity.cIndex );

				string			curTextStr		= string.Empty;

				// Only Korean and English are handled; for any other language the text stays
				// empty.
				if( resouceMgr._eLanguage == eLanguage.Korea )
				{
					curTextStr		= textEntity.cKo;
				}
				else if( resouceMgr._eLanguage == eLanguage.English )
				{
					curTextStr		= textEntity.cEn;
				}

				switch( index )
				{
				case (int)TXTIDSTAGESELECT.CONTINUE_EXIST :
					_ContinueExistMsg	= curTextStr;
					break;
				
				case (int)TXTIDSTAGESELECT.CONTINUE_MSG :
					_ContinueMsg		= curTextStr;
					break;
				
				case (int)TXTIDSTAGESELECT.REMOVE_CONTINUE_MSG :
					_ContinueRemoveMsg	= curTextStr;
					break;
				}
			}
			
		// Shows the continue notice at once; CheckStartButtonEnable shows it again whenever the
		// start button is enabled.
		_txtSysMsg.text		= _ContinueExistMsg;
		}
	}
	

	public void SetPopup( int Episode, int Stage )
	{
		if( _bGameStarting == true )
		{
			return;
		}

		// Resets the normal levels, the clear times and the ranks; the Hard and Hell levels and
		// required ranks keep old values until a matching stage row overwrites them.
		ClearClearDatas();

		_Stage				= Stage;
		_Episode			= Episode;

		cUtility.EnableRender( _Trans, true );
		
		// The difficulty starts at the last one saved, not at Normal.
		_SelectedDifficulty		= (eDIFFICULTY)StageSelecUIManager.s_Inst._ResourceMgr._XMLSave._SaveData._Entity._SelectedDifficulty;

		StageSelecUIManager.s_Inst._ResourceMgr._XMLSave.GetStageClearRank( _Episode, _Stage, out _ClearRank, out _HardClearRank, out _HellClearRank, out _LastClearTime, out _LastHardClearTime, out _LastHellClearTime );
		
		StageList		stageList		= StageSelecUIManager.s_Inst._ResourceMgr._XMLStageList;
		int				stageCount		= StageSelecUIManager.s_Inst._ResourceMgr._XMLStageList.GetSize();

		// Scans every row and does not stop at a match, so if a stage appears twice the last
		// matching row wins; if none matches the previous values remain.
		for( int i = 0; stageCount > i; ++i )
		{
			StageListDataSetEntity		stageEntity		= stageList.Get( i );

			int				episode		= (int)(double.Parse( stageEntity.cEpisode ));
			int				stage		= (int)(double.Parse( stageEntity.cStage ));

			if( _Stage == stage && _Episode == episode )
			{
				_HardReqRank			= (eRANK)(int)(double.Parse( stageEntity.cHardReqRank ));
				_HellReqRank			= (eRANK)(int)(double.Parse( stageEntity.cHellReqRank ));

				_RemindMinLv			= (int)(double.Parse( stageEntity.cNormalRemindMinLv ));
				_RemindMaxLv			= (int)(double.Parse( stageEntity.cNormalRemindMaxLv ));

				_HardRemindMinLv		= (int)(double.Parse( stageEntity.cHardRemindMinLv ));
				_HardRemindMaxLv		= (int)(double.Parse( stageEntity.cHardRemindMaxLv ));

				_HellRemindMinLv		= (int)(double.Parse( stageEntity.cHellRemidMinLv ));
				_HellRemindMaxLv		= (int)(double.Parse( stageEntity.cHellRemindMaxLv ));

				if( StageSelecUIManager.s_Inst._ResourceMgr._eLanguage == eLanguage.Korea )
				{
					_HellHelpMsg		= stageEntity.cHellOpenMsgK;
				}
				else if( StageSelecUIManager.s_Inst._ResourceMgr._eLanguage == eLanguage.English )
				{
					_HellHelpMsg		= stageEntity.cHellOpenMsgE;
				}
			}
		}

		// For example, episode 2 stage 5 shows "2 - 5".
		_txtStage.text			= _Episode.ToString() + s_STAGE_NAME_STR + _Stage.ToString();
		
		SetDifficultyInfomation();
	}
	

	public void Update()
	{
		// _CloseTime is set by OnCancel; once it passes, clearing the stage ids makes the branch
		// below hide the popup on this same frame.
		if( _CloseTime != 0.0f && Time.time > _CloseTime )
		{
			_Episode				= 0;
			_Stage					= 0;
			_CloseTime				= 0.0f;
		}

		if( 0 >= _Episode  || 0 >= _Stage )
		{
			// The manager's _IsStageDetail flag records the current state, so moving and toggling
			// rendering happens only once per change.
			if( StageSelecUIManager.s_Inst._IsStageDetail == true )
			{
				_Trans.position			= s_UI_HIDEPOS;
				cUtility.EnableRender( _Trans, false );

				StageSelecUIManager.s_Inst._IsStageDetail		= false;
			}
		}
		else
		{
			if( StageSelecUIManager.s_Inst._IsStageDetail == false )
			{
				// Only moves the popup into view; rendering was already switched on by SetPopup.
				_Trans.position				= s_UI_SHOWPOS;
				StageSelecUIManager.s_Inst._IsStageDetail	= true;
			}
		}
		
		if( _GameStartTime != 0.0f && Time.time > _GameStartTime )
		{
			// Runs on every frame once the scheduled time has passed.
			Application.LoadLevel( "Scene_GamePlay" );
		}
	}


	private void SetStageLoad( int Episode, int StageNum, eDIFFICULTY eDifficulty )
	{
		// Refuses invalid stage ids and a second schedule while a start is pending.
		if( 0 >= Episode || 0 >= StageNum ||_GameStartTime != 0.0f )
		{
			return;
		}

		StageSelecUIManager.s_Inst._ResourceMgr._XMLSave.UpdateSelectStageData( Episode, StageNum, eDifficulty );
		StageSelecUIManager.s_Inst._ResourceMgr._XMLSave.SavePlayer( StageSelecUIManager.s_Inst._ResourceMgr._LastVersionStr );
		cUtility.WaitLoop( 1.0f );
		// Restores normal time flow and clears held input before the scene change.
		Time.timeScale		= 1.0f;
		Input.ResetInputAxes();

		// If the quit input has been pressed, the choice is still saved but no scene load is
		// scheduled.
		if( (null == StageSelecUIManager.s_Inst._AppQuit) || (false == StageSelecUIManager.s_Inst._AppQuit._IsQuitPressed ) )
		{
			SoundManager.s_Inst.PlayEffect( Camera.allCameras[0].transform.position, _btnStart._ClickSoundStr );
			_GameStartTime		= Time.time + s_GAMESTART_INTERVAL;
			_bGameStarting		= true;
		}
	}


	public void OnNextDifficulty( Event2D e )
	{
		if( true == StageSelecUIManager.s_Inst._YesNoPopupUI._IsPopupShow || _bGameStarting == true )
		{
			return;
		}

		SoundManager.s_Inst.PlayEffect( Camera.allCameras[0].transform.position, _btnNextDifficulty._ClickSoundStr );

		// Steps through the enum values and clamps at Hell, so pressing on Hell leaves it at Hell.
		_SelectedDifficulty++;

		if( eDIFFICULTY.Hell < _SelectedDifficulty )
		{
			_SelectedDifficulty		= eDIFFICULTY.Hell;
		}
		
		SetDifficultyInfomation();
	}
	

	public void OnPrevDifficulty( Event2D e )
	{
		if( true == StageSelecUIManager.s_Inst._YesNoPopupUI._IsPopupShow || _bGameStarting == true )
		{
			return;
		}

		SoundManager.s_Inst.PlayEffect( Camera.allCameras[0].transform.position, _btnPrevDifficulty._ClickSoundStr );
		
		// Clamps at Normal, so pressing on Normal keeps Normal.
		_SelectedDifficulty--;

		if( eDIFFICULTY.Normal > _SelectedDifficulty )
		{
			_SelectedDifficulty		= eDIFFICULTY.Normal;
		}
		
		SetDifficultyInfomation();
	}
	

	public void OnStart( Event2D e )
	{
		if( false == StageSelecUIManager.s_Inst._YesNoPopupUI._IsPopupShow && _bGameStarting == false )
		{
			GameObject		obj		= GameObject.Find( ContinueObject.s_CONTINUEOBJ_NAME );

			// With no ContinueObject present, the start begins at once; otherwise starting a new
			// stage first requires confirming the RemoveContinue popup.
			if( null == obj )
			{
				SetStageLoad( _Episode, _Stage, _SelectedDifficulty );
			}
			else
			{
				StageSelecUIManager.s_Inst._YesNoPopupUI.SetPopup( OnPopupYESClicked, OnPopupCanceled, ePOPUP_TYPE.RemoveContinue );
				_txtSysMsg.text			= _ContinueMsg;
			}
		}
	}


	public void OnCancel( Event2D e )
	{
		if( true == StageSelecUIManager.s_Inst._YesNoPopupUI._IsPopupShow || _bGameStarting == true )
		{
			return;
		}

		SoundManager.s_Inst.PlayEffect( Camera.allCameras[0].transform.position, _btnCancel._ClickSoundStr );

		// Closing is delayed; Update clears the stage ids once the interval passes.
		_CloseTime		= Time.time + s_CLOSEPOPUP_INTERVAL;
	}
	

	protected void	OnContinue( Event2D e )
	{
		// Works only while the detail popup is closed; on Yes, OnPopupYESClicked then takes its
		// continue branch.
		if( false == StageSelecUIManager.s_Inst._IsStageDetail)
		{
			SoundManager.s_Inst.PlayEffect( Camera.allCameras[0].transform.position, _btnContinue._ClickSoundStr );

			StageSelecUIManager.s_Inst._YesNoPopupUI.SetPopup( OnPopupYESClicked, OnPopupCanceled, ePOPUP_TYPE.Continue );
			_txtSysMsg.text			= _ContinueRemoveMsg;
		}
	}
	
	private void ClearClearDatas()
	{
		_RemindMinLv			= 0;
		_RemindMaxLv			= 0;

		_LastClearTime			= 0.0f;
		_LastHardClearTime		= 0.0f;
		_LastHellClearTime		= 0.0f;

		_ClearRank				= eRANK.Error;
		_HardClearRank			= eRANK.Error;
		_HellClearRank			= eRANK.Error;
	}
	
	private void SetDifficultyInfomation()
	{
		// Shows the badge for the chosen difficulty, writes its level range as "min~max", for
		// example "10~15", and its clear time and rank.
		switch( _SelectedDifficulty )
		{
		case eDIFFICULTY.Normal:
			_staNormal.renderer.enabled		= true;
			_staHard.renderer.enabled		= false;
			_staHell.renderer.enabled		= false;

			_txtRemindLv.text		= _RemindMinLv.ToString() + s_REMINDLV_STR + _RemindMaxLv.ToString();
			
			SetClearInfo( _ClearRank, _LastClearTime );
			
			break;

		case eDIFFICULTY.Hard:
			_staNormal.renderer.enabled		= false;
			_staHard.renderer.enabled		= true;
			_staHell.renderer.enabled		= false;

			_txtRemindLv.text		= _HardRemindMinLv.ToString() + s_REMINDLV_STR + _HardRemindMaxLv.ToString();

			SetClearInfo( _HardClearRank, _LastHardClearTime );

			break;

		case eDIFFICULTY.Hell:
			_staNormal.renderer.enabled		= false;
			_staHard.renderer.enabled		= false;
			_staHell.renderer.enabled		= true;

			_txtRemindLv.text		= _HellRemindMinLv.ToString() + s_REMINDLV_STR + _HellRemindMaxLv.ToString();

			SetClearInfo( _HellClearRank, _LastHellClearTime );
			break;
		}

		CheckStartButtonEnable();
	}
	

	private void	CheckStartButtonEnable()
	{
		bool	isButtonEnable		= true;

		// Hard needs a Normal clear and Hell a Hard clear; the start is disabled when that clear
		// is missing or its enum value is greater than the required rank. A required rank of Error
		// means no requirement.
		if( eDIFFICULTY.Hard == _SelectedDifficulty && eRANK.Error != _HardReqRank )
		{
			if( eRANK.Error == _ClearRank || _ClearRank > _HardReqRank )
			{
				isButtonEnable		= false;
			}
		}
		else if( eDIFFICULTY.Hell == _SelectedDifficulty && eRANK.Error != _HellReqRank )
		{
			if( eRANK.Error == _HardClearRank || _HardClearRank > _HellReqRank )
			{
				isButtonEnable		= false;
			}
		}

		if( isButtonEnable == false )
		{
			_btnStart.Disable();
			_btnStart.renderer.material.color		= s_DISABLE_COLOR;
			// The disabled case always shows _HellHelpMsg, on Hard as well as on Hell.
			_txtSysMsg.text							= _HellHelpMsg;
		}
		else
		{
			_btnStart.Enable();
			_btnStart.renderer.material.color		= s_ENABLE_COLOR;
			_txtSysMsg.text							= _ContinueExistMsg;
		}
	}

	private void	SetClearInfo( eRANK Rank, float ClearTime )
	{
		// Casts before dividing, so minutes are whole; for example 125.5 gives 2 minutes, 5.5
		// seconds, 5 whole seconds and 50 hundredths, shown as "2:5:50" with no zero padding.
		int		ClearMin			= (int)ClearTime / 60;
		float	ClearSec			= ClearTime - ( ClearMin * 60 );
		
		int		SecInt				= (int)ClearSec;
		int		MilSecInt			= (int)( ( ClearSec - SecInt ) * 100.0f );
		
		_txtClearTime.text			= ClearMin.ToString() + s_TIME_IDENTIFIER + SecInt.ToString() + s_TIME_IDENTIFIER + MilSecInt.ToString();
		
		// Exactly one rank mark is shown; Error or any other value hides all five.
		switch( Rank )
		{
		case eRANK.S:
			_RankS.renderer.enabled		= true;
			_RankA.renderer.enabled		= false;
			_RankB.renderer.enabled		= false;
			_RankC.renderer.enabled		= false;
			_RankD.renderer.enabled		= false;
			break;
		
		case eRANK.A:
			_RankS.renderer.enabled		= false;
			_RankA.renderer.enabled		= true;
			_RankB.renderer.enabled		= false;
			_RankC.renderer.enabled		= false;
			_RankD.renderer.enabled		= false;
			break;
		
		case eRANK.B:
			_RankS.renderer.enabled		= false;
			_RankA.renderer.enabled		= false;
			_RankB.renderer.enabled		= true;
			_RankC.renderer.enabled		= false;
			_RankD.renderer.enabled		= false;
			break;
		
		case eRANK.C:
			_RankS.renderer.enabled		= false;
			_RankA.renderer.enabled		= false;
			_RankB.renderer.enabled		= false;
			_RankC.renderer.enabled		= true;
			_RankD.renderer.enabled		= false;
			break;
		
		case eRANK.D:
			_RankS.renderer.enabled		= false;
			_RankA.renderer.enabled		= false;
			_RankB.renderer.enabled		= false;
			_RankC.renderer.enabled		= false;
			_RankD.renderer.enabled		= true;
			break;
		
		default:
			_RankS.renderer.enabled		= false;
			_RankA.renderer.enabled		= false;
			_RankB.renderer.enabled		= false;
			_RankC.renderer.enabled		= false;
			_RankD.renderer.enabled		= false;
			break;
		}
	}
	

	public void	OnPopupYESClicked( Event2D e )
	{
		// Called for both popup types: while the detail popup shows a valid stage, this is the
		// start over continue path, otherwise it resumes the stage stored in ContinueObject.
		StageSelecUIManager.s_Inst._ResourceMgr.SaveContinueData( true );

		GameObject		obj		= GameObject.Find( ContinueObject.s_CONTINUEOBJ_NAME );

		if( 0 < _Episode && 0 < _Stage && true == StageSelecUIManager.s_Inst._IsStageDetail )
		{
			StageSelecUIManager.s_Inst._ResourceMgr.SaveContinueData( true );
			
			if( null != obj )
			{
				// Removing the ContinueObject means later starts skip the confirmation in OnStart.
				Destroy( obj );
			}

			SetStageLoad( _Episode, _Stage, _SelectedDifficulty );
		}
		else
		{
			cUtility.Assert( obj );

			ContinueObject	contentInfo		= obj.GetComponent<ContinueObject>();

			cUtility.Assert( contentInfo );

			// Resumes with the episode, stage and difficulty held by the continue object, not the
			// popup's selection.
			SetStageLoad( contentInfo._Episode, contentInfo._Stage, contentInfo._Difficulty );
		}
	}

	
	public void OnPopupCanceled( Event2D e )
	{
		// Puts back the continue notice that OnStart or OnContinue replaced.
		_txtSysMsg.text		= _ContinueExistMsg;
	}
	
	private bool	InitButtonSounds()
	{
		string				buttonSoundPath		= SoundManager.s_PATH_BUTTONSOUNDPATH;
		
		SoundManager		soundMgr			= SoundManager.s_Inst;

		// Falls back to the component on the "AudioManager" object when no SoundManager instance
		// is set yet.
		if( null == SoundManager.s_Inst )
		{
			SoundManager.s_Inst					= GameObject.Find ( "AudioManager" ).GetComponent< SoundManager >();
			soundMgr							= SoundManager.s_Inst;
		}
		
		string				effectPath;

		// Each button with a named clip stores its full path for later PlayEffect calls and
		// registers it; the first failed registration returns false and leaves later buttons
		// without a path.
		if( null != _btnNextDifficulty._ClickSound && false == cUtility.IsEmptyString( _btnNextDifficulty._ClickSound.name ) )
		{
			effectPath = buttonSoundPath + _btnNextDifficulty._ClickSound.name;
			_btnNextDifficulty._ClickSoundStr		= effectPath;

			if( false == soundMgr.AddClip( effectPath ) )
			{
				return false;
			}
		}
		
		if( null != _btnPrevDifficulty._ClickSound && false == cUtility.IsEmptyString( _btnPrevDifficulty._ClickSound.name ) )
		{
			effectPath = buttonSoundPath + _btnPrevDifficulty._ClickSound.name;
			_btnPrevDifficulty._ClickSoundStr		= effectPath;

			if( false == soundMgr.AddClip( effectPath ) )
			{
				return false;
			}
		}

		if( null != _btnStart._ClickSound && false == cUtility.IsEmptyString( _btnStart._ClickSound.name ) )
		{
			effectPath = buttonSoundPath + _btnStart._ClickSound.name;
			_btnStart._ClickSoundStr		= effectPath;

			if( false == soundMgr.AddClip( effectPath ) )
			{
				return false;
			}
		}

		if( null != _btnCancel._ClickSound && false == cUtility.IsEmptyString( _btnCancel._ClickSound.name ) )
		{
			effectPath = buttonSoundPath + _btnCancel._ClickSound.name;
			_btnCancel._ClickSoundStr				= effectPath;

			if( false == soundMgr.AddClip( effectPath ) )
			{
				return false;
			}
		}
		
		if( null != _btnContinue._ClickSound && false == cUtility.IsEmptyString( _btnContinue._ClickSound.name ) )
		{
			effectPath = buttonSoundPath + _btnContinue._ClickSound.name;
			_btnContinue._ClickSoundStr				= effectPath;

			if( false == soundMgr.AddClip( effectPath ) )
			{
				return false;
			}
		}

		return true;
	}
}
