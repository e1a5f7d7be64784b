using UnityEngine;



// A screen of 2D UI elements. It is out of view until it is opened (or expanded).
public class Screen2D : MonoBehaviour
{
	public Screen2DManager		manager;
	public int					id;

	private ScreenTransition	_Transition;

	public ScreenTransition transition
	{
		get
		{
			// A clone made by Instantiate gets its own.
			if( null == _Transition || transform != _Transition._Trans )
			{
				_Transition		= new ScreenTransition( transform );
			}

			return _Transition;
		}
	}

	public bool IsOpen
	{
		get
		{
			// Reports the state only, not where the screen currently is.
			return transition.IsShown();
		}
	}

	// Called once before the screen's first frame.
	protected virtual void Init()
	{
	}

	protected void Start()
	{
		Init();

		// A screen opened before its Start stays open. Any other is moved out of view.
		if( false == IsOpen )
		{
			Close();
		}
	}

	public void Open()
	{
		transition.Play( ScreenTransitionType.Open );
	}

	public void Close()
	{
		transition.Play( ScreenTransitionType.Close );
	}

	public void Collapse()
	{
		transition.Play( ScreenTransitionType.Collapse );
	}

	public void Expand()
	{
		transition.Play( ScreenTransitionType.Expand );
	}
}
