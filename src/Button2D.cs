using UnityEngine;



// Sends "press" when a touch begins on it.
public class Button2D : Element2D
{
	public AudioClip			_ClickSound;
	public string				_ClickSoundStr;

	void Update()
	{
		if( IsTouched( TouchPhase.Began ) )
		{
			// Fires once for each frame in which a touch begins on the button.
			SendEvent( "press" );
		}
	}
}
