/*
 * Runs the stage select scene: Start loads resources, builds the episode pages and schedules
 * Launch two seconds later from Update. Stages from the stage list are grouped into StageUI pages,
 * one episode per page and at most eight stages each, cloned from a template prefab. It also works
 * out the next stage to target from the last clear, so the page holding it becomes the default.
 * The static s_Inst gives StageDetailUI and others access to the resource data, popups and state
 * flags.
 */
using UnityEngine;
using System.Collections.Generic;

public class StageSelecUIManager : Screen2DManager
{
	public static GameObject				s_STAGESCREEN_RES;

	public static string					s_STAGESCREEN_PREFAB		= "UI/EpisodeSet";

	public static int						s_STAGESCREEN_CONTAINSTAGE_COUNT	= 8;
	public static Vector3					s_STAGESCREEN_STARTPOS				= new Vector3( 576.0f, 384.0f, 0.0f );

	public static StageSelecUIManager		s_Inst;
	
	public MenuUI							_MenuUI;
	public StageDetailUI					_StageDetailUI;
	public YesNoPopup						_YesNoPopupUI;

	public ResourceData						_ResourceMgr;
	public List< StageUI >					_StageUI		= new List< StageUI >();

	
	public bool								_bLaunched;
	public float							_LaunchStartTime;
	public int								_CurSet;
	
	public int								_LastClearStage;
	public int								_LastClearEpisode;
	public int								_NextTargetStage;
	public int								_NextTargetEpisode;

	public AppQuit							_AppQuit;

	public bool								_IsStageDetail;
	

	private StageSelecUIManager()
	{
		// Sets the instance that other classes read through s_Inst; OnDestroy clears it.
		s_Inst		= this;
	}

	public void OnDestroy()
	{
		s_Inst		= null;
	}
	
	public void Start()
	{
		if( Screen.orientation != ScreenOrientation.LandscapeLeft )
		{
			Screen.orientation			= ScreenOrientation.LandscapeLeft;
		}

		StageUI.InitRankPrefabs();

		_IsStageDetail		= false;
		System.GC.Collect();

		if( null == _ResourceMgr )
		{
			// Created only when none was assigned; if its initialization fails, Start stops and no
			// pages are built.
			_ResourceMgr		= new ResourceData();
			if( false == _ResourceMgr.InitializeForStageSelect() )
			{
				cUtility.Error( "StageSelecUIManager::Start - ResourceMgr.InitializeForStageSelect Failed!" );
				return;
			}
		}

		// Runs after the resources are loaded, because it reads the continue data and texts from
		// them.
		_StageDetailUI.Initialize();
		
		_LastClearEpisode		= _ResourceMgr._XMLSave._SaveRankData._Entity._LastClearEpisode;
		_LastClearStage			= _ResourceMgr._XMLSave._SaveRankData._Entity._LastClearStage;
		
		// The template is loaded before InitStageList, because CreateStageListScreen clones it,
		// and it is parked far from view.
		s_STAGESCREEN_RES		= Instantiate( Resources.Load( s_STAGESCREEN_PREFAB ) ) as GameObject;
		s_STAGESCREEN_RES.transform.position	= new Vector3( 9999.0f, 9999.0f, 0.0f );

		if( _ResourceMgr._XMLSave._SaveData._Entity._IsMute == true )
		{
			SoundManager.s_Inst.SetMute( true );
		}

		InitStageList();
		
		if( null == _AppQuit )
		{
			_AppQuit				= new AppQuit();
		}

		// Update calls Launch once this time passes.
		_LaunchStartTime		= Time.time + 2.0f;
	}
	
	public void	InitStageList()
	{
		AddStageList();

		screens				= new Screen2D[ _StageUI.Count ];
		
		for( int i = 0; _StageUI.Count > i; ++i )
		{
			screens[i]		= _StageUI[i];
		}
		
		foreach( StageUI ui in _StageUI )
		{
			// Picks the page of the next target stage as the default; if more than one matches,
			// the last one wins.
			if( _NextTargetEpisode == ui._Episode && true == ui.IsExistStageSet( _NextTargetStage ) )
			{
				_default			= ui;
				_CurSet				= ui.id;
			}
		}
	}

	private void	AddStageList()
	{
		bool	isNext			= false;
		bool	isFindLastStage	= false;

		int					stageCount		= _ResourceMgr._XMLStageList.GetSize();

		for( int i = 0; stageCount > i; ++i )
		{
			StageListDataSetEntity		stageEntity		= _ResourceMgr._XMLStageList.Get( i );

			int				episode		= (int)(double.Parse( stageEntity.cEpisode ));
			int				stage		= (int)(double.Parse( stageEntity.cStage ));

			// The first row after the last-cleared stage that differs from it becomes the next
			// target; for example, with rows (1,1), (1,2), (1,3) and a last clear of (1,2), the
			// target is (1,3).
			if( false == isFindLastStage && episode == _LastClearEpisode && stage == _LastClearStage )
			{
				isFindLastStage		= true;
			}
			else if( true == isFindLastStage && false == isNext )
			{
				if( episode != _LastClearEpisode || stage != _LastClearStage )
				{
					isNext					= true;
					_NextTargetEpisode		= episode;
					_NextTargetStage		= stage;
				}
			}
			
			AddStageData( episode, stage );
		}

		// When the last clear is the final row or is not found, the last selected stage is used
		// instead.
		if( false == isNext )
		{
			_NextTargetStage		= _ResourceMgr._XMLSave._SaveData._Entity._LastSelectedStage;
			_NextTargetEpisode		= _ResourceMgr._XMLSave._SaveData._Entity._LastSelectedEpisode;
		}
	}
	
	public void Update()
	{
		if( false == _bLaunched && _LaunchStartTime < Time.time )
		{
			_bLaunched			= true;
			Launch();
		}

		if( null != _AppQuit )
		{
			_AppQuit.InputUpdate();
		}
	}


	public void OnShowPrevList()
	{
		if( 0 < _CurSet )
		{
			_StageUI[_CurSet].Collapse();
			_CurSet--;
			_StageUI[_CurSet].Expand();
		}
	}
	

	public void OnShowNextList()
	{
		if( _StageUI.Count -1 > _CurSet )
		{
			_StageUI[_CurSet].Close();
			_CurSet++;
			_StageUI[_CurSet].Open();
		}
	}
	
	public bool	IsLastClearWasEndOfEpisode()
	{
		if( 0 >= _LastClearStage || 0 >= _LastClearEpisode )
		{
			// With no clear recorded this counts as an episode end.
			return true;
		}

		int		maxStageNumOfLastClearEpisode		= 0;
		
		foreach( StageUI ui in _StageUI )
		{
			if( ui._Episode == _LastClearEpisode )
			{
				int			lastStageNumOfEpisode		= ui.GetLastStageNum();
				
				if( maxStageNumOfLastClearEpisode < lastStageNumOfEpisode )
				{
					maxStageNumOfLastClearEpisode		= lastStageNumOfEpisode;
				}
			}

		}

		if( _LastClearStage == maxStageNumOfLastClearEpisode )
		{
			return true;
		}

		return false;
	}
	
	/// <summary>
	/// Starts a new page when the episode changes or the last page already holds
	/// s_STAGESCREEN_CONTAINSTAGE_COUNT stages; for example, ten stages of one episode give pages
	/// of 8 and 2.
	/// </summary>
	private void AddStageData( int Ep, int Stage )
	{
		if( 0 >= _StageUI.Count )
		{
			CreateStageListScreen( Ep );
			_default				= _StageUI[ 0 ];
		}

		StageUI		curScreen	= _StageUI[ _StageUI.Count - 1 ];
		
		if( Ep != curScreen._Episode || s_STAGESCREEN_CONTAINSTAGE_COUNT <= curScreen._StageSetCount )
		{
			CreateStageListScreen( Ep );
			curScreen			= _StageUI[ _StageUI.Count - 1 ];
		}
		
		eRANK				normalRank;
		eRANK				hardRank;
		eRANK				hellRank;

		_ResourceMgr._XMLSave.GetStageClearRank( Ep, Stage, out normalRank, out hardRank, out hellRank );
		curScreen.AddStage( Stage, normalRank, hardRank, hellRank );
	}

	private void CreateStageListScreen( int Episode )
	{
		GameObject		newStageScreenByClone		= Instantiate( s_STAGESCREEN_RES, s_STAGESCREEN_STARTPOS, Quaternion.identity ) as GameObject;

		newStageScreenByClone.name				= "EpisodeSet";
		newStageScreenByClone.transform.parent	= transform;
		
		StageUI			stageUI		= newStageScreenByClone.GetComponent<StageUI>();
		stageUI.manager				= s_Inst;
		// The id equals the page's index in _StageUI, which _CurSet uses as a list index.
		stageUI.id					= _StageUI.Count;
		
		stageUI._Episode			= Episode;
		
		stageUI.Initialize();
		stageUI.transition.Initialize();

		_StageUI.Add( stageUI );
	}

	void OnGUI()
	{
		if( null != _AppQuit )
		{
			_AppQuit.OnGUI();
		}
	}
}
