using UnityEngine;



// Holds the screens of a scene; Launch opens the default one.
public class Screen2DManager : MonoBehaviour
{
	public Screen2D[]			screens;
	public Screen2D				_default;

	protected void Launch()
	{
		if( null == _default )
		{
			cUtility.Error( "Screen2DManager::Launch - No Default Screen!" );
			return;
		}

		// Only the default screen is opened. The others keep whatever state they have.
		_default.Open();
	}
}
