/*
 * Shows a quit confirmation when Escape is released. InputUpdate pauses both Time.timeScale and
 * the GameManager speed and sets the flag, and OnGUI draws the YES/NO box while that flag is set.
 * NO restores the saved scale.
 */
using UnityEngine;

public class AppQuit 
{
	public float _OldTimeScale;
	
	public bool _IsQuitPressed;
     
	public bool InputUpdate()
	{
		if(Input.GetKeyUp(KeyCode.Escape)) 
        {
			// Zero marks that no scale is saved, so a second Escape while the box is open keeps
			// the first saved value instead of saving the paused 0.
			_IsQuitPressed = true;
	
			//잠시 멈춘 게임에 대하여
			if(0.0f == _OldTimeScale)
				_OldTimeScale = Time.timeScale;
		
			Time.timeScale = 0;
			
			if(null != GameManager.s_Inst)
			{
				GameManager.s_Inst._GameSpeed = 0.0f;	
			}
        }
		
		return _IsQuitPressed;
	}
     
	public void OnGUI()
	{
        if(_IsQuitPressed == true)
		{
			GUI.BeginGroup(new Rect ((Screen.width / 2) - 160, (Screen.height / 2) - 100, 320, 140));
				GUI.Box(new Rect(0,0,320,140), "Quit Application?");
				
				if(GUI.Button(new Rect(5,30,150,100),"YES")) 
	            {
					Application.Quit();	
					_IsQuitPressed = false;
	            }
				if(GUI.Button(new Rect(165,30,150,100),"NO")) 
	            {
	                _IsQuitPressed = false;
					
					Time.timeScale = _OldTimeScale;
				
					if(null != GameManager.s_Inst)
					{
						GameManager.s_Inst._GameSpeed = _OldTimeScale;	
					}
					// Clearing the saved scale lets the next Escape record the current scale
					// again.
					_OldTimeScale = 0.0f;
	            }
				
			GUI.EndGroup();
		}
	}
}
