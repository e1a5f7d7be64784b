/*
 * Keeps effect templates loaded from Resources, counted by reference, and tracks clones of them
 * while they play. AddInstance must be called for a prefab name before Play or GetClonedEffect can
 * use it. Each Play clones the template, wraps the clone in a cPlayEffect and files it under a
 * fresh integer ID. Update destroys clones whose duration has run out and those queued by Stop.
 * RemoveInstance releases a template once its count falls to zero.
 */
using System.Collections.Generic;
using UnityEngine;

public class EffectManager {
	
	
	/// <summary>
	/// Update does its work at most once per this many real-time seconds, so expiry and Stop
	/// requests are handled up to 0.1 s late.
	/// </summary>
	static float s_EFFECTUPDATE_INTERVAL = 0.1f;
	
	float _NextUpdateTime;
	
    Dictionary<string, cEffect> _InstanceList = new Dictionary<string, cEffect>();
    Dictionary<int, cPlayEffect> _PlayList = new Dictionary<int, cPlayEffect>();
    List<int> _RemoveList = new List<int>();
	
	static int s_MAX_INDEX = 99999;
    int _CurrIdx = 1;
	
	public void Update()
	{
		if(_NextUpdateTime > Time.realtimeSinceStartup)
			return;		
		
		_NextUpdateTime = s_EFFECTUPDATE_INTERVAL + Time.realtimeSinceStartup;		
        
		cPlayEffect pe = null;		
		
        // Keys are collected first and removed after the loop because a Dictionary cannot be
        // changed while it is being enumerated.
        foreach(KeyValuePair<int, cPlayEffect> item in _PlayList)
        {
            pe = item.Value;
            if(pe.Update() == true)				
				_RemoveList.Add(item.Key);
        }
		
        for(int i = 0; i < _RemoveList.Count; i++)
        {
			int EffectIndex = _RemoveList[i];
            // TryGetValue skips IDs that are queued twice or already gone, such as an ID passed to
            // Stop after it had expired.
            if(_PlayList.TryGetValue(EffectIndex, out pe))
            {
                pe.OnDestory();
                _PlayList.Remove(EffectIndex);
            }
        }
		
        _RemoveList.Clear();
    }
	
    //Effect
    public int GetInstanceSize()
    {
        return _InstanceList.Count;
    }
	
    public cEffect GetInstance(string PrefabName)
    {
        return _InstanceList[PrefabName];
    }
	
    public bool AddInstance(string PrefabName)
    {
		// Null, empty and the text "0.0" are all refused as prefab names.
		if(null == PrefabName || 0 >= PrefabName.Length || "0.0" == PrefabName)
			return false;
		
        cEffect GameEffect;
        if(_InstanceList.TryGetValue(PrefabName, out GameEffect) == false)
            return AddNewInstance(PrefabName);

        // A name that is already loaded only gains a reference, so each AddInstance needs a
        // matching RemoveInstance.
        GameEffect.IncInstCnt();
        return true;
    }
	
    public bool RemoveInstance(string PrefabName)
    {
        cEffect GameEffect;
        if(_InstanceList.TryGetValue(PrefabName, out GameEffect) == false)
			return false;
        // The template is destroyed only when its count reaches zero; clones that are already
        // playing are separate objects and are left in place.
        if(GameEffect.DecInstCnt() == true)
        {
            Object.Destroy(GameEffect._Instance);
            return _InstanceList.Remove(PrefabName);
        }

        return true;
    }
	
    //PlayList
	public int GetPlaySize()
	{
		return _PlayList.Count;
	}
	
    /// <summary>
    /// Works like the overload with an ID but also applies Scale and does not hand the ID back.
    /// Through this manager the clone therefore ends only when its Duration runs out.
    /// </summary>
    public bool Play(Vector3 Pos, Quaternion Rot, Vector3 Scale, string PrefabName, float Duration)
    {
        cEffect GameEffect = null;
		if(_InstanceList.TryGetValue(PrefabName, out GameEffect) == false)
			return false;
		
        //Clone Object
        GameObject ClonedObj = GameEffect.Clone();
        if(ClonedObj == null)
        { 
			cUtility.Error("EffectManager::Play Cloned Object Is null!.");
            return false;
        }
		
        ClonedObj.transform.position = Pos;
        ClonedObj.transform.rotation = Rot;
		ClonedObj.transform.localScale = Scale;
		
        cPlayEffect NewEffect = new cPlayEffect();
		if(NewEffect == null)
		{
			cUtility.Error("EffectManager::Play cPlayerEffect Alloc Failed!");
			return false;
		}
		
		int EffID = GetNextIndex();
        if(NewEffect.Initialize(ClonedObj, EffID, Duration) == false)
        {
            cUtility.Error("EffectManager::Play cPlayEffect.Initialize Failed!");
            return false;
        }
		
        _PlayList.Add(EffID, NewEffect);
		
        return true;
    }
	
    /// <summary>
    /// The play ID is returned through EffID, or -1 on failure, so the caller can end the effect
    /// early with Stop.
    /// </summary>
    public bool Play(Vector3 Pos, Quaternion Rot, string PrefabName, float Duration, out int EffID)
    {
   		EffID = -1;
		
        cEffect GameEffect = null;
		if(_InstanceList.TryGetValue(PrefabName, out GameEffect) == false)
			return false;
		
        //Clone Object
        GameObject ClonedObj = GameEffect.Clone();
        if(ClonedObj == null)
        { 
			cUtility.Error("EffectManager::Play Cloned Object Is null!.");
            return false;
        }
		
        ClonedObj.transform.position = Pos;
        ClonedObj.transform.rotation = Rot;
		
        cPlayEffect NewEffect = new cPlayEffect();
		if(NewEffect == null)
		{
			cUtility.Error("EffectManager::Play cPlayerEffect Alloc Failed!");
			return false;
		}
		
		EffID = GetNextIndex();
        if(NewEffect.Initialize(ClonedObj, EffID, Duration) == false)
        {
            cUtility.Error("EffectManager::Play cPlayEffect.Initialize Failed!");
            return false;
        }
		
        _PlayList.Add(EffID, NewEffect);
		
        return true;
    }
	
    /// <summary>
    /// The ID is discarded, which leaves Duration as the only way the clone ends.
    /// </summary>
    public bool Play(Vector3 Pos, Quaternion Rot, string PrefabName, float Duration)
    {
		int EffID = 0;
        return Play(Pos, Rot, PrefabName, Duration, out EffID);
    }
	
    //이펙트를 컨트롤 하기 위한 용도
    public bool Play(string PrefabName, out GameObject retObj, out int EffectID)
    {
        // Duration is passed as 0, so Update never expires this clone. The caller positions it
        // through retObj and must end it with Stop(EffectID).
        retObj = null;
        cEffect GameEffect = null;
		EffectID = -1;
		
		if(_InstanceList.TryGetValue(PrefabName, out GameEffect) == false)
			return false;
		
        //Clone Object
        GameObject ClonedObj = GameEffect.Clone();
        if(ClonedObj == null)
        { 
			cUtility.Error("EffectManager::Play Cloned Object Is null!.");
            return false;
        }
		
        cPlayEffect NewEffect = new cPlayEffect();
		if(NewEffect == null)
		{
			cUtility.Error("EffectManager::Play cPlayerEffect Alloc Failed!");
			return false;
		}
		
		EffectID = GetNextIndex();
        if(NewEffect.Initialize(ClonedObj, EffectID, 0.0f) == false)
        {
            cUtility.Error("EffectManager::Play cPlayEffect.Initialize Failed!");
            return false;
        }
		
        retObj = NewEffect._EffectObj;
        _PlayList.Add(EffectID, NewEffect);

		return true;
    }
	
    //이펙트를 컨트롤 하기 위한 용도
    public bool GetClonedEffect(string PrefabName, out GameObject retObj)
    {
        // The clone is not entered in the play list, so Update and Stop never touch it and the
        // caller must destroy it.
        retObj = null;
        cEffect GameEffect = null;
		
		if(_InstanceList.TryGetValue(PrefabName, out GameEffect) == false)
			return false;
		
        //Clone Object
        retObj = GameEffect.Clone();
        if(retObj == null)
        { 
			cUtility.Error("EffectManager::GetClonedEffect Cloned Object Is null!.");
            return false;
        }

		// The template was made with its renderer disabled and clones copy that state, so the
		// renderer is switched back on here.
		if(null != retObj.renderer)
			retObj.renderer.enabled = true;
		
        return true;
    }
	
	//한프레임 밀려서 Remove한다. 이펙트 - particle.isAlive와는 상관없음
    public bool Stop(int EffID)
    {
        // This only queues the ID. The object is destroyed by the next Update that passes its
        // interval check, and unknown IDs are ignored there.
        _RemoveList.Add(EffID);
        return true;
    }
	
    //Privates
    bool AddNewInstance(string PrefabName)
    {
        cEffect GameEffect = new cEffect();
        if(GameEffect.Initialize(PrefabName) == false)
            return false;

        _InstanceList.Add(PrefabName, GameEffect);
        return true;
    }
	
	/// <summary>
	/// Scans upward from _CurrIdx past IDs that are still playing, returns the first free one and
	/// then advances past it. For example, with _CurrIdx at 5 and IDs 5 and 6 playing, it returns 7
	/// and leaves _CurrIdx at 8. Reaching s_MAX_INDEX during the scan wraps the search to 0.
	/// </summary>
	int GetNextIndex()
	{
		cPlayEffect pe = null;
		while(_PlayList.TryGetValue(_CurrIdx, out pe) == true)
		{
			_CurrIdx++;
			if(s_MAX_INDEX <= _CurrIdx)
				_CurrIdx = 0;
		}
		return _CurrIdx++;
	}
}

//class Effect
public class cEffect
{
    public GameObject _Instance;
    public int _IncCnt;

	/// <summary>
	/// Templates are parked this far above the origin and hidden, so the loaded copy never shows in
	/// the scene.
	/// </summary>
	static float s_EFFECT_INSTANCE_YPOS = 9999.0f;
	
    public bool Initialize(string Prefab)
    {
        Object Res = Resources.Load(Prefab);
        if(Res == null)
            return false;
        _Instance = Object.Instantiate(Res) as GameObject;
        if(_Instance == null)
            return false;

        Vector3 OutSide = Vector3.zero;
        OutSide.y = s_EFFECT_INSTANCE_YPOS;
        _Instance.transform.position = OutSide;

        // Clones copy these disabled states; cPlayEffect.Initialize turns the emitter, the
        // renderer and automatic animation back on for each played clone.
        if(_Instance.animation != null)
            _Instance.animation.Stop();
        if(_Instance.particleEmitter != null)
            _Instance.particleEmitter.enabled = false;
        if(_Instance.renderer != null)
            _Instance.renderer.enabled = false;

        _IncCnt = 1;

        return true;
    }
    
    //Clone Effect GameObject
    public GameObject Clone()
    {
        // Each clone starts at the origin, and the Play overloads that take a position then move
        // it.
        return Object.Instantiate(_Instance, Vector3.zero, Quaternion.identity) as GameObject;
    }

    public void IncInstCnt()
    {
        _IncCnt++;
    }
    public bool DecInstCnt()
    {
        _IncCnt--;
        if(_IncCnt <= 0)
            return true;

        return false;
    }
}

//class PlayEffect
public class cPlayEffect
{
    public GameObject _EffectObj;
    public float _Duration;

    float _EffectStopTime;

    Animation _Ani;
    ParticleEmitter _Particle;
	
    public int _EffID = -1;

    public bool Initialize(GameObject NewObj, int EffID, float Duration)
    {
        _EffectObj = NewObj;
        _EffID = EffID;
        _Duration = Duration;

		// A Duration of zero or less stores 0, which Update reads as never expiring. Time.time is
		// scaled, so while the time scale is 0, timed effects do not run out.
		if(0.0f < _Duration)
			_EffectStopTime = Time.time + _Duration;
		else
			_EffectStopTime = 0.0f;
		
        _Ani = _EffectObj.animation;
        _Particle = _EffectObj.particleEmitter;

        if(_Particle != null)
            _Particle.enabled = true;
		if(_EffectObj.renderer != null)
			_EffectObj.renderer.enabled = true;
        if(_Ani != null)
            _Ani.playAutomatically = true;
		
        return true;
    }
	
    public bool Update()
    {
		// Returning true tells EffectManager to destroy this effect. For example, with Duration 2
		// started at Time.time 10, it returns true once Time.time passes 12.
		if(0.0f != _EffectStopTime && _EffectStopTime < Time.time)
		{
        	return true;
		}
		
		return false;
    }
	
    public void Stop()
    {
        if(_EffectObj.particleEmitter != null)
        {
            _EffectObj.particleEmitter.enabled = false;
        }
        if(_EffectObj.animation != null)
        {
            _EffectObj.animation.playAutomatically = false;
        }
    }
	
    public void OnDestory()
    {
        // EffectManager.Update calls this just before it removes the entry from the play list.
        Object.Destroy(_EffectObj);
    }
}
