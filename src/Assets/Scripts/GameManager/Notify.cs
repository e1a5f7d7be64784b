/*
 * Scene component that, on Start, passes this scene's episode, stage, path count and destination
 * count to the object named GameManager.
 */
using UnityEngine;

public class Notify :MonoBehaviour{

	public int _Episode;
	public int _StageNum;
	public int _PathCount;
	public int _DestCount;


    void Start()
    {
        GameObject GameMgrObj = GameObject.Find("GameManager");
        GameManager GameMgr = GameMgrObj.GetComponent<GameManager>();
        GameMgr.OnSceneStartNofify(_Episode, _StageNum, _PathCount, _DestCount);
    }
}
