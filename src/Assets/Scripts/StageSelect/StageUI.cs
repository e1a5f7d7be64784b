/*
 * Builds one episode page of stage buttons. InitRankPrefabs must run before any AddStage, since it
 * loads the shared button and rank-mark prefabs into static fields. Initialize sizes the stage
 * list. AddStage then lays buttons out in a four-column grid, attaches a rank mark for each
 * cleared difficulty, and records the stage number for IsExistStageSet and GetLastStageNum. A
 * button press opens the stage detail popup through StageSelecUIManager when the page and manager
 * allow it.
 */
using UnityEngine;

// 에피소드 한 페이지의 스테이지 목록 화면
public class StageUI : Screen2D
{
	public static string				s_STAGEBUTTON_PREFAB		= "UI/StageButton";
	public static string				s_RANK_PREFAB				= "UI/Rank";

	public static GameObject			s_STAGEBUTTON_RES;
	public static GameObject[]			s_RANK_RES;

	// 버튼 위치는 페이지 (StageSelecUIManager.s_STAGESCREEN_STARTPOS) 기준 : 한 줄에 4 개씩 두 줄
	public static int					s_STAGEBUTTON_ROWCOUNT		= 4;
	public static Vector3				s_STAGEBUTTON_STARTPOS		= new Vector3( -876.0f, -264.0f, 0.0f );
	/// <summary>
	/// For example, the sixth button (index 5) sits in column 1, row 1: x = -876 + 200 = -676 and y
	/// = -264 - 80 = -344.
	/// </summary>
	public static Vector3				s_STAGEBUTTON_DIFFPOS		= new Vector3( 200.0f, -80.0f, 0.0f );
	public static Vector3				s_RANK_STARTPOS				= new Vector3( -15.0f, -20.0f, -1.0f );
	public static Vector3				s_RANK_DIFFPOS				= new Vector3( 15.0f, 0.0f, 0.0f );
	public static string				s_STAGENAME_IDENTIFIER		= "_";

	public int							_Episode;
	public int							_StageSetCount;
	public int[]						_StageNums;


	// 스테이지 버튼과 랭크 표시 프리팹 (S ~ D) 읽기
	public static void InitRankPrefabs()
	{
		s_STAGEBUTTON_RES		= Resources.Load( s_STAGEBUTTON_PREFAB ) as GameObject;

		if( null == s_STAGEBUTTON_RES )
		{
			cUtility.Error( "StageUI::InitRankPrefabs - Load Failed! - ", s_STAGEBUTTON_PREFAB );
		}

		// Indexed by the rank's enum value, and the loop expects S through D to be contiguous;
		// each path is the prefix plus the rank name, such as "UI/RankS".
		s_RANK_RES				= new GameObject[ (int)eRANK.D + 1 ];

		for( int i = (int)eRANK.S; (int)eRANK.D >= i; ++i )
		{
			string		path		= s_RANK_PREFAB + ((eRANK)i).ToString();

			s_RANK_RES[i]			= Resources.Load( path ) as GameObject;

			if( null == s_RANK_RES[i] )
			{
				cUtility.Error( "StageUI::InitRankPrefabs - Load Failed! - ", path );
			}
		}
	}

	public void Initialize()
	{
		_StageSetCount		= 0;
		// Capacity comes from the manager's per-page stage count.
		_StageNums			= new int[ StageSelecUIManager.s_STAGESCREEN_CONTAINSTAGE_COUNT ];
	}

	public void AddStage( int Stage, eRANK NormalRank, eRANK HardRank, eRANK HellRank )
	{
		// When the page is full, the stage is logged and no button is made.
		if( StageSelecUIManager.s_STAGESCREEN_CONTAINSTAGE_COUNT <= _StageSetCount )
		{
			cUtility.Error( "StageUI::AddStage - Stage Set Is Full! - ", _Episode.ToString(), s_STAGENAME_IDENTIFIER, Stage.ToString() );
			return;
		}

		Vector3			pos			= s_STAGEBUTTON_STARTPOS;
		pos.x						+= s_STAGEBUTTON_DIFFPOS.x * ( _StageSetCount % s_STAGEBUTTON_ROWCOUNT );
		pos.y						+= s_STAGEBUTTON_DIFFPOS.y * ( _StageSetCount / s_STAGEBUTTON_ROWCOUNT );

		GameObject		button		= Instantiate( s_STAGEBUTTON_RES ) as GameObject;
		button.name					= "Stage" + _Episode.ToString() + s_STAGENAME_IDENTIFIER + Stage.ToString();
		button.transform.parent			= transform;
		button.transform.localPosition	= pos;

		AddRank( button.transform, eDIFFICULTY.Normal, NormalRank );
		AddRank( button.transform, eDIFFICULTY.Hard, HardRank );
		AddRank( button.transform, eDIFFICULTY.Hell, HellRank );

		// The delegate captures this call's Stage, so each button opens its own stage.
		button.GetComponent<Button2D>().AddEventListener( "press", delegate( Event2D e ) { OnStage( Stage ); } );

		_StageNums[ _StageSetCount ]	= Stage;
		_StageSetCount++;
	}

	public bool IsExistStageSet( int Stage )
	{
		for( int i = 0; _StageSetCount > i; ++i )
		{
			if( Stage == _StageNums[i] )
			{
				return true;
			}
		}

		return false;
	}

	public int GetLastStageNum()
	{
		if( 0 >= _StageSetCount )
		{
			return 0;
		}

		// Stages are kept in insertion order, so this is the last one added; an empty page gives
		// 0.
		return _StageNums[ _StageSetCount - 1 ];
	}

	// 랭크 표시 : 클리어 하지 않은 난이도는 표시 없음
	private void AddRank( Transform Button, eDIFFICULTY Difficulty, eRANK Rank )
	{
		// Error marks a difficulty that has not been cleared, and it gets no mark.
		if( eRANK.Error == Rank )
		{
			return;
		}

		GameObject		mark		= Instantiate( s_RANK_RES[ (int)Rank ] ) as GameObject;
		mark.name					= Difficulty.ToString() + s_STAGENAME_IDENTIFIER + Rank.ToString();
		mark.transform.parent			= Button;
		// Marks are spread 15 units apart in x by the difficulty's enum value.
		mark.transform.localPosition	= s_RANK_STARTPOS + s_RANK_DIFFPOS * (int)Difficulty;
	}

	private void OnStage( int Stage )
	{
		StageSelecUIManager		mgr		= StageSelecUIManager.s_Inst;

		// Presses are ignored while the page is closed, a detail popup or yes/no popup is showing,
		// or the manager has not launched.
		if( false == IsOpen || mgr._IsStageDetail || mgr._YesNoPopupUI._IsPopupShow || false == mgr._bLaunched )
		{
			return;
		}

		mgr._StageDetailUI.SetPopup( _Episode, Stage );
	}
}
