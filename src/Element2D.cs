using UnityEngine;
using System.Collections.Generic;



// A 2D UI element. A touch reaches it when it hits the element's own collider on the UI layer
// through the "2D Camera"; a disabled or invisible element gets no touch and sends nothing.
public class Element2D : MonoBehaviour
{
	public static string		s_2DCAMERA_NAME		= "2D Camera";
	public static float			s_HITTEST_DISTANCE	= 1000.0f;

	private bool				_IsDisable;
	private Camera				_2DCam;
	private Dictionary< string, Event2DHandler >	_Listeners	= new Dictionary< string, Event2DHandler >();

	// Visible = rendered (its renderer and those of its children).
	public bool Visible
	{
		get
		{
			// An element with no renderer counts as visible.
			return null == renderer || renderer.enabled;
		}
		set
		{
			cUtility.EnableRender( transform, value );
		}
	}

	public void Disable()
	{
		_IsDisable		= true;
	}

	public void Enable()
	{
		_IsDisable		= false;
	}

	public void AddEventListener( string Type, Event2DHandler Listener )
	{
		Event2DHandler		listeners;

		_Listeners.TryGetValue( Type, out listeners );
		// Delegates combine, so adding the same listener twice calls it twice.
		_Listeners[ Type ]		= listeners + Listener;
	}

	protected void SendEvent( string Type )
	{
		Event2DHandler		listeners;

		if( _Listeners.TryGetValue( Type, out listeners ) )
		{
			listeners( new Event2D() );
		}
	}

	// Is a touch of this phase on this element in this frame?
	protected bool IsTouched( TouchPhase Phase )
	{
		if( _IsDisable || false == Visible )
		{
			return false;
		}

		// Any one touch in the phase is enough.
		for( int i = 0; cUtility.GetTouchCnt() > i; ++i )
		{
			if( Phase != cUtility.GetTouchPhase( i ) )
			{
				continue;
			}

			// The camera is looked up by name on the first touch and cached.
			if( null == _2DCam )
			{
				GameObject		camObj		= GameObject.Find( s_2DCAMERA_NAME );

				if( null == camObj )
				{
					cUtility.Error( "Element2D::IsTouched - No ", s_2DCAMERA_NAME );
					return false;
				}

				_2DCam		= camObj.camera;
			}

			Ray				hitRay		= _2DCam.ScreenPointToRay( cUtility.GetTouchPos( i ) );
			RaycastHit		hitInfo;

			// Only a hit on this element's own collider counts, not a child's.
			if( Physics.Raycast( hitRay, out hitInfo, s_HITTEST_DISTANCE, 1 << LayerMask.NameToLayer( "UI" ) ) && hitInfo.transform == transform )
			{
				return true;
			}
		}

		return false;
	}
}
