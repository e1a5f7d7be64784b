using UnityEngine;

public class GameCamera : MonoBehaviour 
{
	public static float s_MAXDIST_WITH_PLAYER = 9.0f;	//플레이어로부터 카메라 최대거리
	public static float s_DEFAULT_CAMDRAG_SPEED = 7.5f;
	public static float s_CAMDRAG_STARTTIME = 0.2f;
	
	public static float s_MAINCAM_MAX_HIEGHT = 3.0f;
	public static float s_MAINCAM_MIN_HIEGHT = -1.0f;
	
	public static float s_FOV = 45.0f;
	public static float s_MAX_FOV = 30.0f;
	
	public static float s_MAX_ZOFFSET = -1.0f;
	
	public static float s_ZOFFSET_TOPVIEW = -0.8f;
	public static float s_ZOFFSET_QUATERVIEW = -3.5f;
	public static float s_Height = 4.0f;
	public static float s_ZOffset = s_ZOFFSET_QUATERVIEW;
	
				
	public static float s_CamSpeed = 8.0f;		//보간 속도 설정용
	public static float s_SmoothSpeed = 20.0f;	//보간 속도 설정용		
	
	public float _CurrYRotate;     		//카메라 YAW회전 angle
	public float _CurrZoomDist;	   		//Pinch Zoom in/out 거리
	
	public Transform _CamNodeTrans;		//게임상의 카메라가 매달리는 Node의 Transform
	public Transform _MainCamTrans;		//Node에 매달려서 보간으로 따라다니는 MainCamera(화면 렌더링을 실제 수행)
	public Transform _PlayerTrans;			//카메라 추적 대상	
	
	bool _bTopViewMode = false;
	
	public float _CamDragStartTime;		//두손가락 이상으로 cam 조작 시 resetInputSignal과 상관없이 1회 cam조작을 하기 위한 setting
	
	public float _LastRealTime;//MultyPress 주인공 이동 check용
	public float _LastApplyZoomDist = -1.0f;
	public float _LastApplyZOffset = -1f;
	
	/// <summary>
	/// s_ZOffset is static, so it is reset here to keep a previous top view from carrying over.
	/// </summary>
	public void Initialize()
	{
		_CamDragStartTime = 0.0f;
		s_ZOffset = s_ZOFFSET_QUATERVIEW;
		
		_PlayerTrans = GameManager.s_Inst._PlayerScript.transform;
		
		_MainCamTrans = Camera.mainCamera.transform;
		
		_CamNodeTrans = transform;
		//Pos
		_CamNodeTrans.position = _PlayerTrans.position;
		//Rot
		_CamNodeTrans.rotation = Quaternion.Euler(0, _CurrYRotate, 0);
		
		_MainCamTrans.localPosition = new Vector3(0.0f, s_Height, s_ZOffset);
		
		// The node must already be placed and rotated so the zoom offset follows the camera's
		// current facing.
		_MainCamTrans.localPosition += _MainCamTrans.forward * _CurrZoomDist;
		
		_MainCamTrans.LookAt(_PlayerTrans);
	}
	
	public void InitializeForTutorial()
	{
		
		s_ZOffset = s_ZOFFSET_QUATERVIEW;
		
		_PlayerTrans = TutorialUIManager.s_Inst._Player._Trans;
		
		_MainCamTrans = Camera.mainCamera.transform;
		
		_CamNodeTrans = transform;
		//Pos
		_CamNodeTrans.position = _PlayerTrans.position;
		//Rot
		_CamNodeTrans.rotation = Quaternion.Euler(0, _CurrYRotate, 0);
		
		_MainCamTrans.localPosition = new Vector3(0.0f, s_Height, s_ZOffset);
		
		_MainCamTrans.localPosition += _MainCamTrans.forward * _CurrZoomDist;
		
		_MainCamTrans.LookAt(_PlayerTrans);
	}
	
	public void Update()
	{
		
		// Per frame the node closes a share of the gap to the player. With dt = 0.02: Lerp(0,
		// 0.16, 0.4) = 0.064, about 6.4 %. When dt is 0.05 or more, t clamps to 1 and the share
		// becomes 8*dt.
		float fForceVel = Mathf.Lerp(0, s_CamSpeed * Time.deltaTime, s_SmoothSpeed * Time.deltaTime);
		Vector3 CamVel = Vector3.zero;
		
		//Hold상태가 아닐때만 ChaseCam
		if(null == GameManager.s_Inst || GameManager.s_Inst._PlayerScript._IsHold == false)
		{
		
			//Chansece Node - 추적대상의 이동을 보간을 통해 Follow. 방향은 플레이어로 지향. 순간이동 없음.
			CamVel = _PlayerTrans.position - _CamNodeTrans.position;
			//플레이어와 충분히 가까우면 Node는 조작하지 않음
			if(CamVel.magnitude > 0.02f)
			{
				//Velocity
				CamVel *= fForceVel;
				// The 0.02 dead zone above stops tiny corrections once the node is on the player.
				_CamNodeTrans.position += CamVel;
			}
		}
		
		//Main Camera(화각 조절 및 추적대상을 기준으로 원하는 방향으로 오프셋))
		if(_LastApplyZoomDist != _CurrZoomDist || s_ZOffset != _LastApplyZOffset)
		{
			// Zoom is clamped to [-1, 3] before it is used as a distance.
			float fModifedZoomDist = Mathf.Clamp(_CurrZoomDist, s_MAINCAM_MIN_HIEGHT, s_MAINCAM_MAX_HIEGHT);

			// FOV = 45 + zoom*30/3, so zoom 3 gives 75 and zoom -1 gives 35.
			Camera.mainCamera.fov = s_FOV + _CurrZoomDist * s_MAX_FOV / s_MAINCAM_MAX_HIEGHT;			
			
			// Zoom nudges the offset forward by zoom/3; quarter view at zoom 3 gives -3.5 + 1 =
			// -2.5.
			float NewZOffset = s_ZOffset - (_CurrZoomDist * s_MAX_ZOFFSET / s_MAINCAM_MAX_HIEGHT);
			
			_MainCamTrans.localPosition = new Vector3(0.0f, s_Height, NewZOffset); 
			
			_MainCamTrans.localPosition += -_MainCamTrans.forward * fModifedZoomDist;			
			
			_LastApplyZoomDist = _CurrZoomDist;
		}
	}
	     
	public void OnDestroy()
	{
	}
	
	//Pinch Zoom in/out
	public bool InputUpdate()
	{
		// Returns false when a pinch was applied, so other input is skipped this frame.
		float fZoomDelta = cUtility.GetZoomDelta();
		if(fZoomDelta != 0.0f)
		{
			_CurrZoomDist += cUtility.GetZoomDelta();
		
			if(s_MAINCAM_MAX_HIEGHT < _CurrZoomDist)
				_CurrZoomDist = s_MAINCAM_MAX_HIEGHT;
			else if(s_MAINCAM_MIN_HIEGHT > _CurrZoomDist)
				_CurrZoomDist = s_MAINCAM_MIN_HIEGHT;
			
			
			return false;
		}
		
		return true;
	}
		
	//한손가락: MoveCam- 주인공 hold모드에서 두게체크됨
	public bool PlayerHoldModeInputUpdate()
	{
		// True means the player may move; false means the touch went to the camera.
		_LastRealTime = Time.realtimeSinceStartup; //실수로 인한 화면이동 방지 주인공 이동 확인용
		
		//hold모드에서 두손가락이면 다음액션 넘기고 single아니면 무시
		if(cUtility.GetTouchCnt() != 1)
		{
			_CamDragStartTime = 0.0f; //헤멘 동작이라면 resetting
			
			return true; //주인공 이동만
		}
		
		TouchPhase trp = cUtility.GetTouchPhase(0);
		
		//처음 터치 했으며 끝 타이밍이 아닌 경우만!!
		if(0.0f == _CamDragStartTime && TouchPhase.Began == trp)
		{
			//일정 시간을 확인하기 위하여
			_CamDragStartTime = s_CAMDRAG_STARTTIME + Time.realtimeSinceStartup;
			
			return true; //주인공 이동만
		}
		
		//일정 시간이 지난 경우에만 - 카메라 이동
		if(0.0f != _CamDragStartTime  && Time.realtimeSinceStartup > _CamDragStartTime)
		{
			// Camera drag is reached only after one finger has been held for 0.2 s; lifting or
			// adding fingers resets the timer.
			Vector2 Delta = cUtility.GetTouchDelta();
			Vector3 Vel = Vector3.zero;
			
			if((0.0f != Delta.x)||(0.0f != Delta.y))
			{
				//일시정지 상태에서는 drag할 수 없도록
				if(0.0f < Time.timeScale)
				{
					//drag의 width 10%만큼 이동이 되도록 
					Delta /= 10.0f;
					
					//시간 비율 코드화
					float fTimeDelta = (Time.deltaTime / Time.timeScale);
					
					// Delta/timeScale undoes time scaling so drag speed is the same at any game
					// speed. The timeScale > 0 check also keeps this from dividing by 0. Speed
					// grows with zoom: 7.5 + 3 = 10.5 at full zoom.
					Vel.x = (s_DEFAULT_CAMDRAG_SPEED + _CurrZoomDist) * -Delta.x * fTimeDelta;
					Vel.z = (s_DEFAULT_CAMDRAG_SPEED + _CurrZoomDist) * -Delta.y * fTimeDelta;
					
					_CamNodeTrans.position += Vel;
			
					//카메라의 이동 최대거리 제한
					if(s_MAXDIST_WITH_PLAYER < (_CamNodeTrans.position - _PlayerTrans.position).magnitude)
						_CamNodeTrans.position -= Vel;
				}
			}
						
			// The move is undone, not clamped, when it would take the node beyond 9 units from the
			// player.
			return false; //주인공 이동되지 않도록
		}
		
		return true; //주인공 이동만
	}
	
	public void ChangeAngle(bool bTopView)
	{
		// The node snaps to the player even when the view mode does not change.
		_CamNodeTrans.position = _PlayerTrans.position;
		
		
		if (_bTopViewMode ==  bTopView)
		{
			return ;
		}
		
		_bTopViewMode = bTopView;

		if(bTopView == true)
			s_ZOffset = s_ZOFFSET_TOPVIEW;
		else
			s_ZOffset = s_ZOFFSET_QUATERVIEW;
		
		// Update reapplies the new offset at once, then LookAt re-aims, since moving the camera
		// does not turn it.
		Update();
		_MainCamTrans.LookAt(_PlayerTrans);
	}
}
