using UnityEngine;



// Flips val and sends "release" when a touch ends on it.
public class Toggle2D : Element2D
{
	/// <summary>
	/// Only the end of a touch flips it, so a touch held over several frames flips it once.
	/// </summary>
	public AudioClip			_OnSound;
	public AudioClip			_OffSound;
	public string				_OnSoundStr;
	public string				_OffSoundStr;

	public bool					val;

	// Sets the value without an event.
	public void SetVal( bool Val )
	{
		val		= Val;
	}

	void Update()
	{
		if( IsTouched( TouchPhase.Ended ) )
		{
			val		= !val;
			SendEvent( "release" );
		}
	}
}
