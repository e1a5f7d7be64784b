using UnityEngine;

public class TutorialUIManager : MonoBehaviour
{
	public 	static		TutorialUIManager s_Inst	= null;
	public	static		float s_UPDATA_INTERVAL = 0.0f;			//!<@brief 업데이트 시간.
	public static Color s_COLOR_SHOW = Color.white;				//!<@brief 다시 돌려줄 컬러.
	
	private 	ResourceData 	_ResourceMgr	= null;             	//!<@brief 컨텐츠에서 사용할 리소스 관리.
	
	private		TabSequenceUI	_TabSeqUI;
	
	public 		Transform 		_GameUIRoot; 					//!<@brief UI의 시작.
	
	public 		Player			_Player;
	
	public 		GameCamera 		_Camera;						//!<@brief 카메라.
	
	public 		LayerMask 		_UILayerMask;					//!<@brief UI에서 사용할 Mask.
	public 		Camera 			_2DCam;
	
	public		float			_NextUpdate;

	public		AppQuit			_AppQuit;							//!<@brief 게임을 종료시키는 다이얼로그.

	// Use this for initialization
	void Start ()
	{
		// TabSequenceUI reaches this instance through s_Inst.
		s_Inst = this;
		
		_2DCam = GameObject.Find("2D Camera").camera;
		
		// Bitmask with only the UI layer bit set. For example, layer 8 gives 256.
		_UILayerMask = 1 << LayerMask.NameToLayer("UI");

		//! 플레이어 정보 가져오기.
		GameObject 		PlayerObj = GameObject.Find("Player");
		cUtility.Assert( PlayerObj );
		
		_Player = PlayerObj.GetComponent<Player>();
		cUtility.Assert( _Player );
					
		//! 룰 초기화.
		_Player.InitializeForTutorial();
		
		//! 플레이어 시작 노드를 기준으로.
		GameObject PlayerStart		= GameObject.Find( "PlayerStart" );
		_Player._Trans.position	= PlayerStart.transform.position;
		
		//! 튜토리얼 UI 인터페이스 받아옴.
		GameObject TutoUIObj		= GameObject.Find( "TabSequence" );
		_TabSeqUI					= TutoUIObj.GetComponent<TabSequenceUI>();
		
		//! 카메라 정보 가져오기.
		GameObject CameraObject      = GameObject.Find("CameraObject");
		cUtility.Assert(CameraObject);    		
		
		//! 카메라 룰러 컴포넌트 가져오기
		_Camera = CameraObject.GetComponent<GameCamera>();
		cUtility.Assert(_Camera);
		
		_Camera.InitializeForTutorial();
		
        if ( null == _GameUIRoot )
        {
        	cUtility.Assert( false );
        }
        
        if (null == _ResourceMgr)
        {
            _ResourceMgr = new ResourceData();
            _ResourceMgr.InitializeForTutorial();
        }
			
        // Disables every Button2D and Toggle2D under the UI root; toggles are also recolored to
        // s_COLOR_SHOW.
        RecursiveDisableButtons(_GameUIRoot);

		// 종료 인터페이스 초기화.
		if (null == _AppQuit)
		{
			_AppQuit = new AppQuit();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
        // With an interval of 0 this runs every frame, except while TabSequenceUI has pushed
        // _NextUpdate ahead.
        if (_NextUpdate > Time.time)
            goto RETURN;

        _NextUpdate = s_UPDATA_INTERVAL + Time.time;
		
		//!<@brief 어플리케이션 종료.
		if (null != _AppQuit && _AppQuit.InputUpdate())
		{
			// While the quit dialog consumes input, neither the camera nor the player gets it this
			// frame.
			goto RETURN;	//!< 더 이상 못함.
		}
		
		// Short-circuit order matters: the camera and player are polled only when no tab panel is
		// open and the touch is not on a button or toggle.
		if ( eTUTORIAL_MODE.None == _TabSeqUI._eMode && UIHitTest() && _Camera.InputUpdate())
        {   
			//! 설치 모드.
            if ( ePlayerState.PlaceMode == _Player._Stat._eState || ePlayerState.PlaceModePicked == _Player._Stat._eState )
            {                
    	        _Player.PlaceModeInputUpdate();
            }
            else
            {
    	        _Player.InputUpdate();
            }
        }
		
		RETURN:
		
		;
	}
	

	/// <summary>
	/// Disables the buttons recursive.
	/// </summary>
	/// <param name="Node">Node.</param>
    void RecursiveDisableButtons( Transform Node )
    {
        Button2D btn = Node.GetComponent<Button2D>();
        Toggle2D tge = Node.GetComponent<Toggle2D>();
        
        if ( null != btn )
        {
            btn.Disable();
        }

        if ( null != tge )
        {
            tge.Disable();
            tge.renderer.material.color = s_COLOR_SHOW;
        }

        foreach( Transform child in Node )
        {
            if ( null != child ) RecursiveDisableButtons( child );
        }
    }

	/// <summary>
	/// True means no touch, or the touch misses every Button2D and Toggle2D within 200 units, so
	/// game input may use it.
	/// </summary>
	private bool UIHitTest()
	{
		// return false인 경우 카메라 룰러 동작안함.
        if ( 0 >= cUtility.GetTouchCnt() )
        {
            return true;
        }

        Vector2 vTouch = cUtility.GetTouchPos(0);
        Ray hitRay = _2DCam.ScreenPointToRay(vTouch);
        RaycastHit hitInfo;

        if ( Physics.Raycast(hitRay, out hitInfo, 200f, _UILayerMask.value))
        {
            Button2D btn = hitInfo.transform.GetComponent<Button2D>();
            Toggle2D tge = hitInfo.transform.GetComponent<Toggle2D>();

            if ( null == btn && null == tge )
            {
                return true;
            }
            else
            {
                return false;
            }
        }

		return true;	//!< default
	}
	
	
	
	#region OnGUI(): Unity GUI function
    void OnGUI()
    {
		// Draws the quit dialog when one exists.
		if (null != _AppQuit)
		{
			_AppQuit.OnGUI();
		}
    }
    #endregion
}
