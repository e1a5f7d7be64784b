/*
 * Static helpers shared across the game: error logging that joins up to seven strings into one
 * Debug.LogError, an assert that only logs, and wrappers over Unity touch input. It also has
 * recursive searches of a transform hierarchy, string emptiness tests, render toggling, grid
 * snapping and conversion from world positions to centred UI coordinates.
 */
using System;
using System.Collections;
using UnityEngine;
using System.Collections.Generic;

public class cUtility
{
    public static void Assert(bool Condition)
    {
        // Only logs, so after a failed condition the caller still runs the following code.
        if (!Condition)
        {
            Error("ASSERT!!");
        }
    }

    public static void Error( string P1 )
    {
        // The shorter overloads pad with empty strings and forward to the seven-argument version.
        Error(P1, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty);
    }

    public static void Error( string P1, string P2 )
    {
        Error(P1, P2, String.Empty, String.Empty, String.Empty, String.Empty, String.Empty);
    }

    public static void Error( string P1, string P2, string P3 )
    {
        Error(P1, P2, P3, string.Empty, string.Empty, string.Empty, string.Empty);
    }

    public static void Error( string P1, string P2, string P3, string P4 )
    {
        Error(P1, P2, P3, P4, string.Empty, string.Empty, string.Empty);
    }

    public static void Error( string P1, string P2, string P3, string P4, string P5 )
    {
        Error(P1, P2, P3, P4, P5, string.Empty, string.Empty);
    }

    public static void Error( string P1, string P2, string P3, string P4, string P5, string P6 )
    {
        Error(P1, P2, P3, P4, P5, P6, string.Empty);
    }

    public static void Error(string P1, string P2, string P3, string P4, string P5, string P6, string P7)
    {
        Debug.LogError(P1 + P2 + P3 + P4 + P5 + P6 + P7);
    }
    

	// Input Manager	
	// Touch
	public static Vector2 GetTouchPos(int i)
	{
		// i must be below Input.touchCount, or the array index throws.
		return Input.touches[i].position;
	}
	
	public static TouchPhase GetTouchPhase(int i)
	{
		return Input.touches[i].phase;
	}
	
	public static int GetTouchCnt()
	{
		return Input.touchCount;
	}

	/// <summary>
	/// Positive when two fingers move together and negative when they spread. The previous
	/// separation is rebuilt from this frame's deltas: fingers 150 pixels apart last frame and 100
	/// now give (150 - 100) / 50 = 1.
	/// </summary>
	public static float GetZoomDelta()
	{
		int Cnt = Input.touchCount;
        if (2 != Cnt) 
        {
            return 0f;
        }

		Touch Touch0 = Input.touches[0];
		Touch Touch1 = Input.touches[1];

		if ((Touch0.phase == TouchPhase.Moved) || (Touch1.phase == TouchPhase.Moved))
		{
			Vector2 currentDistance = Touch0.position - Touch1.position;
			Vector2 prevDistance = currentDistance - (Touch0.deltaPosition - Touch1.deltaPosition);
			return (prevDistance.magnitude - currentDistance.magnitude) / 50.0f;
		}

		return 0f;
	}

	public static Vector2 GetTouchDelta()
	{
		int Cnt = Input.touchCount;
        // Zero unless exactly one touch is active.
        if (1 != Cnt) 
        {
            return Vector2.zero;
        }

		return Input.touches[0].deltaPosition;
	}

	public static Transform FindObjectByName( Transform Target, string Name )
	{
		// Depth-first search that checks Target itself first, then each child subtree in order,
		// returning the first match or null.
		if ( Target.name == Name )
		{
			return Target;
		}
		foreach( Transform Child in Target )
		{
			Transform Ret = FindObjectByName(Child, Name);
			if ( null != Ret )
			{
				return Ret;
			}
		}
		return null;
	}

	public static bool IsEmptyXMLString( string Str )
	{
		// Also treats "0.0" as empty, besides null and zero-length strings.
		if ( null == Str || 0 >= Str.Length ) 
		{
			return true;
		}
		if ( "0.0" == Str )
		{
			return true;
		}
		return false;
	}

    public static bool IsEmptyString(string Str)
    {
        if (null == Str || 0 >= Str.Length)
        {
            return true;
        }

        return false;
    }

	// Render Enabler
	public static void EnableRender(Transform Obj, bool bRender) 
    {
        // Objects without a renderer are skipped, but their children are still visited.
        if (null != Obj.renderer)
        {
		    Obj.renderer.enabled = bRender;
        }
        
		foreach( Transform Child in Obj ) 
		{
			EnableRender(Child, bRender);
		}
	}
	
	// Grid
	public static Vector3 GetGridPosition( Vector3 vWorldPos )
	{
		Vector3 vRetPos = Vector3.zero;
		vRetPos.y = 0;
		// Mathf.Round sends halves to the even integer, so x 2.5 snaps to 2 and 3.5 to 4, while y
		// is always 0.
		vRetPos.x = Mathf.Round( vWorldPos.x	);
		vRetPos.z = Mathf.Round( vWorldPos.z	);
		return vRetPos;
	}

	// Common
    public static Animation FindAnimationObject( Transform Obj )
    {
        // Only an Animation with at least one clip counts; otherwise the children are searched
        // depth first.
        if (null != Obj.animation && 0  < Obj.animation.GetClipCount())
        {
            return Obj.animation;
        }

		foreach (Transform Child in Obj)
		{
			Animation Ret = FindAnimationObject(Child);
			if (null != Ret)
			{
				return Ret;
			}
		}
		return null;
    }
    
    public static Vector3 GetWorldPosToUIPos( Vector3 Pos )
    {
		Vector3 vTemp = Camera.main.WorldToScreenPoint( Pos );

        // Moves the origin from the bottom-left corner by half of the 2D camera's screen size,
        // while z keeps the depth from WorldToScreenPoint.
        vTemp.x -= GamePlayUIManager.s_Inst._2DCam.GetScreenWidth() / 2f;
        vTemp.y -= GamePlayUIManager.s_Inst._2DCam.GetScreenHeight() / 2f;

        return vTemp;
    }

    /// <summary>
    /// A coroutine that only waits Second seconds, for a caller to yield on.
    /// </summary>
    public static System.Collections.IEnumerator WaitLoop(float Second)
    {
        yield return new WaitForSeconds(Second);
    }
}
