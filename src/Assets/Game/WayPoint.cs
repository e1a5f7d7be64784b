/*
 * Builds a path from a waypoint object's children, in index order. The child "Start" fills index
 * 0, "Dest" fills the last index, and every other child must be named by a positive integer giving
 * its own index.
 */
using UnityEngine;
using System.Collections.Generic;

public class cWayPointData {
	public Vector3[] WayArray;
	public int Size;
	
	public cWayPointData(){}
	
	public bool Initialize(GameObject Waypoint) {
		Vector3 vStart		= Vector3.zero;
		Vector3 vDest		= Vector3.zero;
		bool bFindStart	= false;
		bool bFindDest		= false;
		Dictionary<int, Vector3>	dicTarget = new Dictionary<int, Vector3>();
		
		foreach(Transform i in Waypoint.transform) {
			if("Start" == i.name) {			// Start Point
				cUtility.Assert(!bFindStart);
				vStart	= i.position;
				bFindStart = true;
			} else if("Dest" == i.name) {	// End Point
				cUtility.Assert(!bFindDest);
				vDest = i.position;
				bFindDest = true;
			} else {
				int WayIdx = int.Parse(i.name);
				cUtility.Assert(0 < WayIdx);
				dicTarget.Add(WayIdx, i.position);
			}
		}
		
		// Numbered children plus the two ends: "1" and "2" give Size 4, in the order Start, 1, 2,
		// Dest.
		Size				= dicTarget.Count + 2;
		WayArray			= new Vector3[Size];
		WayArray[0]		= vStart;
		WayArray[Size-1]	= vDest;
		foreach(KeyValuePair<int, Vector3> i in dicTarget) {
			cUtility.Assert( 0 < i.Key );
			cUtility.Assert( Size-1 > i.Key );
			WayArray[i.Key] = i.Value; 
		}
		// The array is built even when an end is missing; only the return value reports it.
		return bFindStart && bFindDest;
	}
}
