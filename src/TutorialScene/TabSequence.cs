/*
 * Drives the tutorial's tab screen. Each numbered button either shows one explanation object until
 * the next finished touch, or steps through a group of numbered images, one per touch. _eMode is
 * the gate shared by every handler and read by TutorialUIManager, which passes input to the camera
 * and player only while it is None. A handler acts only in None, sets ShowFonts or ShowImages
 * through ChangeSelectIndex, and Update or ShowNextImage sets it back to None when the page
 * closes. Quit schedules a load of the main scene after s_RETURNMAIN_INTERVAL, skipped if the
 * app-quit dialog's quit was pressed.
 */
using UnityEngine;

public class TabSequenceUI : MonoBehaviour
{
	public static float			s_RETURNMAIN_INTERVAL	= 0.5f;	//!<@brief 업데이트 시간.
	public static float			s_TAB_UPDATE_INTERVAL = 0.3f;	//!<@brief 탭시퀸스 업데이트 시간.
	
	public Button2D				_btn1WaveInfo;
	public Button2D				_btn2GateHp;
	public Button2D				_btn3CamMode;
	public Button2D				_btn4Skip;
	public Button2D				_btn52X;
	public Button2D				_btn6WaveTip;
	public Button2D				_btn7PlaceIcon;
	public Button2D				_btn8Upgrade;
	public Button2D				_btn9SkillButton;
	public Button2D				_btn10PauseMenu;
	public Button2D				_btn11PlayerHold;
	public Button2D				_btnQuit;
	
	public Transform 			_Explane1;
	public Transform 			_Explane3;
	public Transform 			_Explane4;
	public Transform 			_Explane5;
	public Transform 			_Explane6;
	public Transform 			_Explane9;
	public Transform 			_Explane10;
	public Transform 			_Explane11;
	
	public Transform 			_ImageGroup2;
	/// <summary>
	/// Filled at Start by FindMaxImageNumber. Image children must be named "1", "2", ... with no
	/// gap, because counting stops at the first missing number.
	/// </summary>
	private int					_Group2ImageCount;

	public Transform 			_ImageGroup7;
	private int					_Group7ImageCount;
	
	public Transform 			_ImageGroup8;
	private int					_Group8ImageCount;
	
	public Transform 			_TabNumMsg;
	public Transform 			_TabMsg;
	
	public eTUTORIAL_MODE 		_eMode;
	/// <summary>
	/// The page opened last. ShowNextImage uses it to pick the image group, and Update uses it to
	/// hide the explanation on close. It is never reset back to 0.
	/// </summary>
	public int					_LastSelectedIdx;
	/// <summary>
	/// Number of the image currently shown in the open group; 0 means none is shown yet.
	/// </summary>
	public int					_CurrImageNum;
	/// <summary>
	/// 0 means no return is scheduled; any other value is the Time.time at which Update loads the
	/// main scene.
	/// </summary>
	public float 				_MainMenuReturnTime;
	public float				_UpdateDelay;

	// Use this for initialization
	void Start ()
	{
		_btn1WaveInfo.AddEventListener( "press", On1 );
		_btn2GateHp.AddEventListener( "press", On2 );
		_btn3CamMode.AddEventListener( "press", On3);
		_btn4Skip.AddEventListener("press", On4);
		_btn52X.AddEventListener("press", On5);
		_btn6WaveTip.AddEventListener("press", On6);
		_btn7PlaceIcon.AddEventListener("press", On7);
		_btn8Upgrade.AddEventListener("press", On8);
		_btn9SkillButton.AddEventListener("press", On9);
		_btn10PauseMenu.AddEventListener("press", On10);
		_btn11PlayerHold.AddEventListener ("press", On11);
		_btnQuit.AddEventListener( "press", OnQuit);
		
		cUtility.EnableRender( _Explane1, false );
		cUtility.EnableRender( _Explane3, false );
		cUtility.EnableRender( _Explane4, false );
		cUtility.EnableRender( _Explane5, false );
		cUtility.EnableRender( _Explane6, false );
		cUtility.EnableRender( _Explane9, false );
		cUtility.EnableRender( _Explane10, false );
		cUtility.EnableRender(_Explane11, false);
		
		cUtility.EnableRender( _ImageGroup2, false );
		cUtility.EnableRender( _ImageGroup7, false );
		cUtility.EnableRender( _ImageGroup8, false );

		// Example: a group whose children are named 1, 2, 3 and 5 gives 3, so image 5 is never
		// shown.
		_Group2ImageCount = FindMaxImageNumber( _ImageGroup2 );
		_Group7ImageCount = FindMaxImageNumber( _ImageGroup7 );
		_Group8ImageCount = FindMaxImageNumber( _ImageGroup8 );

		_TabMsg.renderer.enabled	= false;
		
		_eMode 					= eTUTORIAL_MODE.None;

		_LastSelectedIdx			= 0;		
		_CurrImageNum				= 0;

		_MainMenuReturnTime 		= 0.0f;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Until the delay set by ChangeSelectIndex passes, all handling here is skipped, including
		// the return-to-main timer.
		if ( _UpdateDelay > Time.time )
			goto RETURN;

		// A touch whose first finger reaches phase Ended closes a text page: the explanation is
		// hidden, and the tab number message and Quit come back.
		if ( eTUTORIAL_MODE.ShowFonts == _eMode && 0 < cUtility.GetTouchCnt() && TouchPhase.Ended == cUtility.GetTouchPhase( 0 ) )
		{
			_eMode 				= eTUTORIAL_MODE.None;

			// Pushing the manager's _NextUpdate forward pauses its input handling for
			// s_TAB_UPDATE_INTERVAL, so the closing touch is not also passed on to the camera or
			// player.
			TutorialUIManager.s_Inst._NextUpdate	= Time.time + s_TAB_UPDATE_INTERVAL;

			SetRenderFont( _LastSelectedIdx, false );

			ShowCountinueMsg( false );
		}
		
		// The block above has already set the mode to None when it fires, so a single touch cannot
		// both close a text page and advance images.
		if ( eTUTORIAL_MODE.ShowImages == _eMode && 0 < cUtility.GetTouchCnt() && TouchPhase.Ended == cUtility.GetTouchPhase( 0 ) )
		{
			ShowNextImage();
		}
		
		//!<@brief 터치 했음.
		// 메인으로 돌아감.
		if ( 0.0f < _MainMenuReturnTime && _MainMenuReturnTime < Time.time )
		{
			// 초기화.
			_MainMenuReturnTime = 0.0f;

			//! Application.Quit 상태가 아닐때만.
			if (null == TutorialUIManager.s_Inst._AppQuit || false == TutorialUIManager.s_Inst._AppQuit._IsQuitPressed)
			{
				// 메인으로 돌아감.
				Application.LoadLevel ("Scene_Main");
			}
		}				

		RETURN:
		;
	}
	
	//!<@brief 몬스터 한눈에 보기.
	public void On1( Event2D e )
	{
		// Every page handler ignores presses while another page is open.
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 폰트 켜기.
			ChangeSelectIndex( 1, eTUTORIAL_MODE.ShowFonts );			
			
			SetRenderFont( 1, true );
			
			ShowCountinueMsg( true );
		}
	}
	
	//!<@brief 위치별 성문 정보.
	public void On2( Event2D e )
	{
		// Image pages start with ShowNextImage, which shows image 1 at once because closing the
		// previous group reset _CurrImageNum to 0.
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 이미지 켜기.
			ChangeSelectIndex( 2, eTUTORIAL_MODE.ShowImages );

			ShowNextImage();

			ShowCountinueMsg( true );
		}
	}
	
	//!<@brief 카메라 모드 튜토리얼.
	public void On3( Event2D e )
	{
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 폰트 켜기.
			ChangeSelectIndex( 3, eTUTORIAL_MODE.ShowFonts );

			SetRenderFont( 3, true );

			ShowCountinueMsg( true );
		}
	}
	
	//!<@brief 스킵 버튼.
	public void On4( Event2D e )
	{
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 폰트 켜기.
			ChangeSelectIndex( 4, eTUTORIAL_MODE.ShowFonts );
			
			SetRenderFont( 4, true );
									
			ShowCountinueMsg( true );
		}
	}

	//!<@brief 배속 버튼.
	public void On5( Event2D e )
	{
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 폰트 켜기.
			ChangeSelectIndex( 5, eTUTORIAL_MODE.ShowFonts );
			
			SetRenderFont( 5, true );
			
			ShowCountinueMsg( true );
		}
	}
		
	//!<@brief Wave 몹 버프 노출 방식.
	public void On6( Event2D e )
	{
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 폰트 켜기.
			ChangeSelectIndex( 6, eTUTORIAL_MODE.ShowFonts );

			SetRenderFont( 6, true );
			
			ShowCountinueMsg( true );
		}
	}
		
	//!<@brief Place Icon의 설치 튜토리얼.
	public void On7( Event2D e )
	{
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 이미지 켜기.
			ChangeSelectIndex( 7, eTUTORIAL_MODE.ShowImages );
			
			ShowNextImage();

			ShowCountinueMsg( true );
		}
	}	

	//!<@brief 웨펀의 강화 튜토리얼.
	public void On8( Event2D e )
	{
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 이미지 켜기.
			ChangeSelectIndex( 8, eTUTORIAL_MODE.ShowImages );
	
			ShowNextImage();

			ShowCountinueMsg( true );
		}
	}
		
	//!<@brief 스킬버튼의 효과 튜토리얼.
	public void On9( Event2D e )
	{
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 폰트 켜기.
			ChangeSelectIndex( 9, eTUTORIAL_MODE.ShowFonts );

			SetRenderFont( 9, true );
			
			ShowCountinueMsg( true );
		}
	}
		
	//!<@brief PauseMenu의 선택.
	public void On10( Event2D e )
	{
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 폰트 켜기.
			ChangeSelectIndex( 10, eTUTORIAL_MODE.ShowFonts );

			SetRenderFont( 10, true );
			
			ShowCountinueMsg( true );
		}
	}
	
	//!<@brief 플레이어 홀드.
	public void On11( Event2D e )
	{
		if ( eTUTORIAL_MODE.None == _eMode )
		{
			// 폰트 켜기.
			ChangeSelectIndex( 11, eTUTORIAL_MODE.ShowFonts );
			
			SetRenderFont( 11, true );
			
			ShowCountinueMsg( true );
		}
	}
	
	//!<@brief 튜토리얼 그만하기.
	public void OnQuit( Event2D e )
	{
		// 메인으로 돌아감.
		if ( eTUTORIAL_MODE.None == _eMode && 0.0f == _MainMenuReturnTime )
		{
			// 메인으로 돌아감.
			_MainMenuReturnTime = Time.time + s_RETURNMAIN_INTERVAL;
		}
	}
	
	private void SetRenderFont( int Target, bool bRender )
	{
		// Non-positive targets and numbers without an explanation object (2, 7, 8 and any above
		// 11) change nothing.
		if (0 >= Target)
			goto RETURN;
			
		switch ( Target )
		{
			case 1:
				cUtility.EnableRender( _Explane1, bRender );
				break;
			case 3:
				cUtility.EnableRender( _Explane3, bRender );
				break;
			case 4:
				cUtility.EnableRender( _Explane4, bRender );
				break;
			case 5:
				cUtility.EnableRender( _Explane5, bRender );
				break;
			case 6:
				cUtility.EnableRender( _Explane6, bRender );
				break;
			case 9:
				cUtility.EnableRender( _Explane9, bRender );
				break;
			case 10:
				cUtility.EnableRender( _Explane10, bRender );
				break;
			case 11:
				cUtility.EnableRender( _Explane11, bRender );
				break;
		}

		RETURN:
		;
	}
	
	/// <summary>
	/// Example with a group of 3 images: calls one to three hide the previous image and show images
	/// 1, 2 and 3 in turn. The fourth call finds _CurrImageNum equal to 3, hides the whole group,
	/// resets the counter and returns the mode to None.
	/// </summary>
	private void ShowNextImage()
	{
		Transform				pTargetImageGroup = null;
		int 					MaxImageCount = 0;
		
		//! 이미지 찾기.
		if (0 < _LastSelectedIdx)
		{
			// Only 2, 7 and 8 have image groups. For any other index MaxImageCount stays 0, and
			// the call goes straight to the closing branch.
			switch ( _LastSelectedIdx )
			{
				case 2:
					pTargetImageGroup 	= _ImageGroup2;
					MaxImageCount		= _Group2ImageCount;
					break;
				case 7:
					pTargetImageGroup 	= _ImageGroup7;
					MaxImageCount		= _Group7ImageCount;
					break;
				case 8:
					pTargetImageGroup 	= _ImageGroup8;
					MaxImageCount		= _Group8ImageCount;
					break;
			}
		}
		
		//! 다음 이미지로.
		if ( _CurrImageNum < MaxImageCount )
		{
			//! 첫번째가 아님.
			if ( 0 < _CurrImageNum )
			{
				// Images are found by a child name equal to their number, and the Assert requires
				// that child to exist.
				Transform	pCurrImage = cUtility.FindObjectByName( pTargetImageGroup, _CurrImageNum.ToString() );
				cUtility.Assert( pCurrImage );
				pCurrImage.renderer.enabled			= false;
			}
			
			_CurrImageNum++;
			
			Transform	pNextImage = cUtility.FindObjectByName( pTargetImageGroup, _CurrImageNum.ToString() );
			cUtility.Assert( pNextImage );
			pNextImage.renderer.enabled			= true;
		}
		else
		{
			//! 모두 보여줌.
			cUtility.EnableRender( pTargetImageGroup, false );

			_CurrImageNum 					= 0;
			_eMode 							= eTUTORIAL_MODE.None;

			TutorialUIManager.s_Inst._NextUpdate	= Time.time + s_TAB_UPDATE_INTERVAL;
			
			ShowCountinueMsg( false );
		}
	}
	
	/// <summary>
	/// Probes children named 1, 2, 3 ... until one is missing and returns the last number found. A
	/// group with no child named "1" gives 0.
	/// </summary>
	private int FindMaxImageNumber( Transform Target )
	{
		int Idx				= 0;
		bool	bFind		= false;
		
		while( true )
		{
			//! 1부터 체크.
			Idx++;
		
			Transform 	pTargetImage = cUtility.FindObjectByName( Target, Idx.ToString() );
			
			if ( null == pTargetImage )
				bFind = false;
			else
				bFind = true;
				
			if ( false == bFind )
				break;
		}
		
		return Idx - 1;
	}
	
	private void ShowCountinueMsg( bool bShow )
	{
		// The continue message and the tab number message are always in opposite states, and Quit
		// is hidden while a page is open.
		_TabMsg.renderer.enabled		= bShow;
		_TabNumMsg.renderer.enabled	= false == bShow;
		
		_btnQuit.Visible				= false == bShow;
	}
	
    private void ChangeSelectIndex(int Idx, eTUTORIAL_MODE Mode)
    {
    	_eMode 				= Mode;
		_LastSelectedIdx	= Idx;
		// Update ignores input until this time, so touches that end within s_TAB_UPDATE_INTERVAL
		// (0.3 s by default) of opening a page neither close nor advance it.
		_UpdateDelay		= Time.time + s_TAB_UPDATE_INTERVAL;
    }      
    
}
