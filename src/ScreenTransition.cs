/*
 * Shows or hides a screen's Transform. Play maps the transition type to a state, then puts the
 * Transform at its recorded show position when the state is Open or Expanded, or lifts it by
 * s_HIDE_OFFSET otherwise.
 */
using UnityEngine;



public enum ScreenTransitionType
{
    /// <summary>
    /// None matches no case in Play, so the state stays as it was and only the position is applied
    /// again.
    /// </summary>
    None = -1,

    Open,
    Close,
    Collapse,
    Expand,
}

// Moves a screen into view (Open, Expand) or far out of view (Close, Collapse).
public class ScreenTransition
{
	/// <summary>
	/// Added to the show position to hide a screen, so a show position of (0, 2, 0) hides at (0,
	/// 10002, 0).
	/// </summary>
	public static Vector3		s_HIDE_OFFSET		= new Vector3( 0.0f, 10000.0f, 0.0f );

	public Transform			_Trans;
	public Vector3				_ShowPos;
	public ScreenState			_State				= ScreenState.Closed;

	private bool				_bInitialized;

	public ScreenTransition( Transform Trans )
	{
		_Trans		= Trans;
	}

	// The screen's current place is where it shows.
	public void Initialize()
	{
		_ShowPos		= _Trans.position;
		_bInitialized	= true;
	}

	public bool IsShown()
	{
		return ScreenState.Open == _State || ScreenState.Expanded == _State;
	}

	public void Play( ScreenTransitionType Type )
	{
		// Without an earlier Initialize call, the position at the first Play becomes the show
		// position.
		if( false == _bInitialized )
		{
			Initialize();
		}

		switch( Type )
		{
		case ScreenTransitionType.Open:
			_State		= ScreenState.Open;
			break;

		case ScreenTransitionType.Close:
			_State		= ScreenState.Closed;
			break;

		case ScreenTransitionType.Collapse:
			_State		= ScreenState.Collapsed;
			break;

		case ScreenTransitionType.Expand:
			_State		= ScreenState.Expanded;
			break;
		}

		_Trans.position		= IsShown() ? _ShowPos : _ShowPos + s_HIDE_OFFSET;
	}
}
