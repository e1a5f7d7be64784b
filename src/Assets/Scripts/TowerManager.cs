/*
 * Builds tower stat templates from the XML tower list into one list per element, caches each tower
 * prefab under its English name, registers the damage effects and creates the range-indicator
 * plane. Initialize must run before the other methods, since it sets up the cache, the plane and
 * the layer mask they use. Placed towers live in _mapPlacedTower under IDs from GetNewTowerID, and
 * placing, upgrading, changing type, selling and kill counting all look towers up there. Upgrades
 * and type changes keep a tower's ID and kill count while possibly swapping in a new object. Touch
 * handling raycasts against the Tower layer to select towers or, in warp mode, to pick a
 * destination confirmed through a yes/no popup.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class TowerManager
{
    public static Color s_TOWERRANGE_EFFECTCOLOR = new Color(0.7764f, 0.2039f, 0.2039f, 1);
    public static float s_TOWERRANGE_OFFSET_Y = 0.05f;

    public static string s_ELEC_DAMAGEEFFECT = "Effect/ElecDamaged";
    
    public static string s_FIRE_DAMAGEEFFECT = "Effect/FireDamaged";
    
    public static string s_ICE_DAMAGEEFFECT = "Effect/IceDamaged";

    public static string s_WIND_DAMAGEEFFECT = "Effect/WindDamaged";

    public static string s_EARTH_DAMAGEEFFECT = "Effect/EarthDamaged";

    /// <summary>
    /// Prefab cache keyed by each template's _NameE; PlaceTower, UpgradeTower and RaceChangeTower
    /// clone from it.
    /// </summary>
    public MonsterCache _TowerCache = null;
    
	// Rendering
	public Transform _TowerRange = null;
	
    public int _TowerID = 0;

    public LayerMask _TowerLayerMask;

    /// <summary>
    /// _WarpingTower must be set before WarpInputUpdate runs, and _WarpTargetPos holds the chosen
    /// spot until the popup answer arrives.
    /// </summary>
    public bool _IsTowerWarpMode = false;
    public TowerAI _WarpingTower = null;

    public Vector3 _WarpTargetPos;

    /// <summary>
    /// Keys are tower IDs; a key stays the same through upgrades and type changes and is removed
    /// only by SellTower.
    /// </summary>
    public Dictionary<int, TowerAI> _mapPlacedTower = new Dictionary<int, TowerAI>();

    /// <summary>
    /// Each list holds that element's templates in XML order; GetTowerStat indexes the first four
    /// by position and searches the other four by level.
    /// </summary>
    public List<TowerStat> _vecElecTempl = new List<TowerStat>();
    public List<TowerStat> _vecFireTempl = new List<TowerStat>();
    public List<TowerStat> _vecIceTempl = new List<TowerStat>();
    public List<TowerStat> _vecWindTempl = new List<TowerStat>();
    public List<TowerStat> _vecEarthTempl = new List<TowerStat>();
    public List<TowerStat> _vecVolcanoTempl = new List<TowerStat>();
    public List<TowerStat> _vecStormTempl = new List<TowerStat>();
    public List<TowerStat> _vecWaterTempl = new List<TowerStat>();
    
	/// <summary>
	/// Error logs an assertion and the template is dropped; any other unmatched value is ignored.
	/// </summary>
	void AddTowerList( TowerStat New )
	{
        switch (New._Type)
        {
            case eTowerType.Error: cUtility.Assert(false); break;
            case eTowerType.Electronic: _vecElecTempl.Add(New); break;
            case eTowerType.Wind: _vecWindTempl.Add(New); break;
            case eTowerType.Fire: _vecFireTempl.Add(New); break;
            case eTowerType.Ice: _vecIceTempl.Add(New); break;
            case eTowerType.Earth: _vecEarthTempl.Add(New); break;
            case eTowerType.Storm: _vecStormTempl.Add(New); break;
            case eTowerType.Volcano: _vecVolcanoTempl.Add(New); break;
            case eTowerType.Water: _vecWaterTempl.Add(New); break;
        }
	}

    /// <summary>
    /// For Electronic, Wind, Fire and Ice, Index is a list position, and out of range gives null.
    /// For Earth, Storm, Volcano and Water it is a zero-based level, so Index 0 finds level 1.
    /// UpgradeTower passes the current level, which selects the next level: a level 2 Fire tower
    /// gets list[2], which is level 3 when its list holds levels 1, 2, 3 in order, and a level 2
    /// Water tower gets level 3.
    /// </summary>
    public TowerStat GetTowerStat( eTowerType Ty, int Index )
    {
        List<TowerStat> TempTowerList = null;

        switch (Ty)
        {
            case eTowerType.Error: 
                cUtility.Assert( false );
                break;
            case eTowerType.Electronic: TempTowerList = _vecElecTempl; break;
            case eTowerType.Wind: TempTowerList = _vecWindTempl; break;
            case eTowerType.Fire: TempTowerList = _vecFireTempl; break;
            case eTowerType.Ice: TempTowerList = _vecIceTempl; break;
            case eTowerType.Earth: return FindTowerByLevelFormList(_vecEarthTempl, Index + 1);
            case eTowerType.Storm: return FindTowerByLevelFormList(_vecStormTempl, Index + 1);
            case eTowerType.Volcano: return FindTowerByLevelFormList(_vecVolcanoTempl, Index + 1);
            case eTowerType.Water: return FindTowerByLevelFormList(_vecWaterTempl, Index + 1);
        }

        // A null list is reached only after the Error case.
        if (null == TempTowerList || Index >= TempTowerList.Count) 
        {
            return null;
        }

        return TempTowerList[Index];
    }

    /// <summary>
    /// Linear search returning the first template with a matching English name, or null.
    /// </summary>
    TowerStat FindTowerByNameFormList(List<TowerStat> TowerTempl, string Name)
    {
        foreach (TowerStat e in TowerTempl)
        {
            if (e._NameE == Name) 
            {
                return e;
            }
        }
        return null;
    }

    /// <summary>
    /// Linear search returning the first template whose _Level equals TargetLevel, or null when
    /// that level does not exist, as when asking past the top level.
    /// </summary>
    TowerStat FindTowerByLevelFormList(List<TowerStat> TowerTempl, int TargetLevel)
    {
        foreach (TowerStat e in TowerTempl)
        {
            if (e._Level == TargetLevel)
            {
                return e;
            }
        }
        return null;
    }

    public int GetNewTowerID()
    {
        // Post-increment, so the first tower gets 0 and IDs are not reused within this manager.
        return _TowerID++;
    }

	public bool Initialize()
	{
        // Mask with only the Tower layer bit set, used by both touch raycasts.
        _TowerLayerMask = 1 << LayerMask.NameToLayer("Tower");

		_IsTowerWarpMode = false;
		_WarpingTower = null;
        
		// Tower Cache One Time Initialize
		if ( null == _TowerCache ) 
		{
			// Created only once, so calling Initialize again keeps the already cached prefabs.
			_TowerCache = new MonsterCache();
			cUtility.Assert( null != _TowerCache );
		}

		// Player Default Tower Prefab Initialize
		TowerList TempTowerList = GameManager.s_Inst._Resource._XMLTowerList;
		// Any failing entry aborts with false while earlier entries stay in the template lists,
		// and a cache failure also clears the cache.
		for (int i = 0; i < TempTowerList.GetSize(); ++i)
		{
			TowerListDataSetEntity TempEntity = TempTowerList.Get(i);
			TowerStat NewStat = new TowerStat();
			cUtility.Assert( null != NewStat );

			if (!NewStat.Initialize(TempEntity))
			{
				cUtility.Error( "TowerManager:Initialize - NewStat.Initialize( i=", i.ToString(), ")" );
				return false;
			}

			if (!_TowerCache.InitialAddMonster(TempEntity.cNameE, TempEntity.cPrefabName))
			{
				cUtility.Error( "TowerManager:Initialize - _TowerCache.InitialAddMonster(", TempEntity.cNameE, ", ", TempEntity.cPrefabName, ") Fail!" );
				_TowerCache.Clear();
				return false;
			}
			
			AddTowerList( NewStat );
		}

        // All five damage effects must register; Initialize fails at the first one that does not.
        if (!GameManager.s_Inst._EffectMgr.AddInstance(s_ELEC_DAMAGEEFFECT))
        {
            cUtility.Error("TowerManager:Initialize - _EffectMgr.AddInstance(", s_ELEC_DAMAGEEFFECT, ") Failed!");
            return false;
        }

        if (!GameManager.s_Inst._EffectMgr.AddInstance(s_FIRE_DAMAGEEFFECT))
        {
            cUtility.Error("TowerManager:Initialize - _EffectMgr.AddInstance(", s_FIRE_DAMAGEEFFECT, ") Failed!");
            return false;
        }

        if (!GameManager.s_Inst._EffectMgr.AddInstance(s_ICE_DAMAGEEFFECT))
        {
            cUtility.Error("TowerManager:Initialize - _EffectMgr.AddInstance(", s_ICE_DAMAGEEFFECT, ") Failed!");
            return false;
        }

        if (!GameManager.s_Inst._EffectMgr.AddInstance(s_WIND_DAMAGEEFFECT))
        {
            cUtility.Error("TowerManager:Initialize - _EffectMgr.AddInstance(", s_WIND_DAMAGEEFFECT, ") Failed!");
            return false;
        }


        if (!GameManager.s_Inst._EffectMgr.AddInstance(s_EARTH_DAMAGEEFFECT))
        {
            cUtility.Error("TowerManager:Initialize - _EffectMgr.AddInstance(", s_EARTH_DAMAGEEFFECT, ") Failed!");
            return false;
        }

		Texture TempTexture = Resources.Load("Effect/Textures/aoe_area2") as Texture;
        // A plane primitive is 10 units wide at scale 1, which ShowTowerRange accounts for when
        // sizing it.
        GameObject TempPlane = GameObject.CreatePrimitive(PrimitiveType.Plane);
        _TowerRange = TempPlane.transform;
        _TowerRange.gameObject.name = "TowerRange";
        _TowerRange.renderer.material.shader = Shader.Find("Particles/Additive");
        _TowerRange.renderer.material.mainTexture = TempTexture;
        _TowerRange.renderer.material.SetColor( "_TintColor", s_TOWERRANGE_EFFECTCOLOR );
		_TowerRange.renderer.enabled = false;
        // Without its collider the indicator cannot be hit by raycasts.
        GameObject.Destroy(_TowerRange.gameObject.collider);

		return true;
	}
    
    /// <summary>
    /// Returns false when the touch landed on a tower and true otherwise, so the caller can tell
    /// whether a tower consumed it; only a single touch is handled.
    /// </summary>
    public bool InputUpdate()
    {
        // Touch One
        if (1 != cUtility.GetTouchCnt())
        {
            return true;
        }

        Vector2 ScreenPos = cUtility.GetTouchPos(0);

        Ray TempRay = Camera.mainCamera.ScreenPointToRay(ScreenPos);
        RaycastHit hit;
        if (Physics.Raycast(TempRay, out hit, 100f, _TowerLayerMask))
        {
            // While the finger is still down on a tower the touch is consumed without selecting,
            // so selection happens on release.
            if (cUtility.GetTouchPhase(0) != TouchPhase.Ended)
            {
                return false;
            }

            TowerAI TargetTower = hit.transform.GetComponent( typeof(TowerAI) ) as TowerAI;
            GamePlayUIManager.s_Inst.OnTowerClicked(TargetTower);
            ShowTowerRange(TargetTower);

            return false;
        }

        // Any single touch that misses every tower clears the current selection.
        GamePlayUIManager.s_Inst.CancelTowerClick();
        HideTowerRange();
        return true;
    }

	/// <summary>
	/// Touches on a tower are ignored, and the ground point comes from the player script's ray
	/// test.
	/// </summary>
	public void WarpInputUpdate()
	{
		if (1 != cUtility.GetTouchCnt())
		{
            return;
		}
		
        Vector2 ScreenPos = cUtility.GetTouchPos(0);

        Ray TempRay = Camera.mainCamera.ScreenPointToRay(ScreenPos);
        RaycastHit hit;
        if (Physics.Raycast(TempRay, out hit, 100f, _TowerLayerMask))
        {
            return;
        }

        Vector3 GridPos;
        if (!GameManager.s_Inst._PlayerScript.GetWorldPosByWorldRay(TempRay, out GridPos))
        {
            return;
        }

        // Tower Warping

        LayerMask Mask = (1 << LayerMask.NameToLayer("Object"));

        // A second raycast against the Object layer decides placement: a Volcano tower may only
        // move onto a spot with an Object under the touch, and every other type only onto a spot
        // without one.
        bool isHit = Physics.Raycast(TempRay, out hit, 100f, Mask);

        if (_WarpingTower._Base._Stat._Type == eTowerType.Volcano) 
        {
            // Ray Cast Hit An Object
            if (isHit)
            {
                WarpTowerComplete(GridPos);
            }
        }
        else 
        {
            if (!isHit)
            {
                WarpTowerComplete(GridPos);
            }
        }
	}

    /// <summary>
    /// Nothing moves yet; OnYesWarp or OnNoWarp runs when the popup is answered.
    /// </summary>
    public void WarpTowerComplete(Vector3 GridPos)
    {
        _WarpTargetPos = GridPos;
        GamePlayUIManager.s_Inst._YesNoPopupScr.SetPopup(OnYesWarp, OnNoWarp, ePOPUP_TYPE.WarpRemind);
    }

    public void OnYesWarp(Event2D e)
    {
        // Moves the tower, hides the grid, leaves warp mode and spends one warp; an
        // upgrade-available effect id of -1 means none is playing.
        _WarpingTower._Trans.position = _WarpTargetPos;
        GameManager.s_Inst._GridObj.renderer.enabled = false;

        _IsTowerWarpMode = false;
        _WarpingTower._Base._WarpCount -= 1;

        if (_WarpingTower._Base._CurUpgradeAbleEffectID != -1)
        {
            GameManager.s_Inst._EffectMgr.Stop(_WarpingTower._Base._CurUpgradeAbleEffectID);
            _WarpingTower._Base._CurUpgradeAbleEffectID = -1;
        }
    }

    public void OnNoWarp(Event2D e)
    {
        GameManager.s_Inst._GridObj.renderer.enabled = false;
        _IsTowerWarpMode = false;
    }

	public bool PlaceTower( eTowerType Ty, Vector3 Pos )
	{
        // Always places the type's template at Index 0, cloned by its English name; if Initialize
        // fails, the clone is destroyed and no ID is spent.
        TowerStat TempTower = GetTowerStat(Ty, 0);
    	GameObject NewTowerObject = _TowerCache.CloneObject( TempTower._NameE );
		cUtility.Assert( null != NewTowerObject );

        TowerAI NewTower = NewTowerObject.AddComponent( typeof(TowerAI) ) as TowerAI;
		
		if (!NewTower.Initialize( TempTower, Ty, Pos ))
		{
            GameObject.Destroy( NewTowerObject );
			return false;
		}
		
		// The ID is taken only after a successful Initialize, and the assert catches a counter
		// that has wrapped to negative.
		int TowerID = GetNewTowerID();
        cUtility.Assert((0 <= TowerID));
        NewTower._TowerID = TowerID;

		_mapPlacedTower.Add( TowerID, NewTower );

        return true;
	}

    public bool UpgradeTower(int ID, out TowerAI retTower)
    {
        // retTower stays null on any failure, and an unknown ID logs and returns false.
        retTower = null;

        // Tower Exist Check
        TowerAI Tower = null;
        
        if (!_mapPlacedTower.TryGetValue(ID, out Tower))
        {
            cUtility.Error("TowerManager::UpgradeTower - _mapPlacedTower.TryGetValue(", ID.ToString(), ") Failed!");
            return false;
        }



        // Get Next Level Stat
        TowerStat NextLevelStat = GetTowerStat(Tower._Base._RTTI, Tower._Base._Stat._Level);
        cUtility.Assert(null != NextLevelStat);

        TowerAI NewTower = null;

        bool SameObject = false;

        // Called on the old tower before any replacement is made.
        Tower._Base.OnUpgradeTower();

        // 다음 레벨 타워의 Prefab 이 같다면
        if (Tower._Base._Stat._PrefabName == NextLevelStat._PrefabName)
        {
            // Same prefab: the existing component is reinitialized in place with the new stats and
            // keeps its ID and kill count.
            NewTower = Tower;
            SameObject = true;
        }
        else // Prefab 이 다르다면
        {
            // Different prefab: a new object replaces the old one in the map under the same ID.
            GameObject NewTowerObject = _TowerCache.CloneObject(NextLevelStat._NameE);
            cUtility.Assert(NewTowerObject);
            NewTower = NewTowerObject.AddComponent(typeof(TowerAI)) as TowerAI;

            _mapPlacedTower.Remove(ID);
            _mapPlacedTower.Add(ID, NewTower);
        }

        Vector3 Pos = Tower._Trans.position;
        // Height is zeroed so the new tower is initialized at ground level.
        Pos.y = 0;
        // Clear runs before Initialize, which on the same-object path reuses the cleared
        // component.
        Tower.Clear();
        
        if (!NewTower.Initialize( NextLevelStat, NextLevelStat._Type, Pos, SameObject ))
        {
            cUtility.Error("TowerManager::UpgradeTower - Tower.Initialize Failed!");
            return false;
        }

        // Only a new object needs the ID and kill count copied and the old object destroyed.
        if (!SameObject)
        {
            NewTower._TowerID = ID;
            NewTower._KillCount = Tower._KillCount;
            GameObject.Destroy(Tower.gameObject);
        }
        
        retTower = NewTower;

		return true;
    }

    /// <summary>
    /// Changes a tower's type once it has at least RequireKill kills, and returns false for an
    /// unknown ID or too few kills. The new template is looked up at the current level, so a level
    /// 2 Fire tower becoming Volcano takes the Volcano level 3 template.
    /// </summary>
    public bool RaceChangeTower( int TowerID, eTowerType TargetType, int RequireKill )
    {
        // Tower Exist Check
        TowerAI Tower = null;
        
        if (!_mapPlacedTower.TryGetValue( TowerID, out Tower))
        {
            cUtility.Error("TowerManager::RaceChangeTower - _mapPlacedTower.TryGetValue(", TowerID.ToString(), ") Failed!");
            return false;
        }

        if (Tower._KillCount < RequireKill)
        {
            return false;
        }

        // Get Next Level Stat
        TowerStat NextLevelStat = GetTowerStat(TargetType, Tower._Base._Stat._Level);
        cUtility.Assert(null != NextLevelStat);
        
        TowerAI NewTower = null;
        Tower._Base.OnUpgradeTower();
        // Unlike an upgrade, a new object is always cloned here.
        GameObject NewTowerObject = _TowerCache.CloneObject(NextLevelStat._NameE);
        cUtility.Assert(NewTowerObject);
        NewTower = NewTowerObject.AddComponent(typeof(TowerAI)) as TowerAI;
        
        _mapPlacedTower.Remove(TowerID);
        _mapPlacedTower.Add(TowerID, NewTower);

        Vector3 Pos = Tower._Trans.position;
        Pos.y = 0;
        Tower.Clear();
        
        if (!NewTower.Initialize( NextLevelStat, NextLevelStat._Type, Pos, false ))
        {
            cUtility.Error("TowerManager::UpgradeTower - Tower.Initialize Failed!");
            return false;
        }

        NewTower._TowerID = TowerID;
        NewTower._KillCount = Tower._KillCount;
        GameObject.Destroy(Tower.gameObject);

        return true;
    }

    /// <summary>
    /// Returns the template's _MpCost for the sold tower, or -1 when the ID is unknown; the sell
    /// sound is played before the object is destroyed.
    /// </summary>
    public int SellTower( int ID )
    {
        // Tower Exist Check
        TowerAI Tower = null;
        
        if (_mapPlacedTower.TryGetValue( ID, out Tower))
        {
            int RetCost = Tower._Base._Stat._MpCost;

            Tower._Base.PlaySellSound();

            GameObject.Destroy( Tower.gameObject );
            _mapPlacedTower.Remove(ID);

            return RetCost;
        }
        
        cUtility.Error("TowerManager::GetPlaceTowerPrice - _mapPlacedTower.TryGetValue(", ID.ToString(), ") Failed!");
        return -1;
    }   
    
    public void OnDeadMonster( int KillerTowerID )
    {
        // -1 means no tower gets credit, and kills credited to towers already sold are ignored by
        // the failed lookup.
        if (KillerTowerID == -1) 
        {
            return;
        }

        TowerAI KillerTower = null;
        
        if (_mapPlacedTower.TryGetValue( KillerTowerID, out KillerTower))
        {
            KillerTower._KillCount++;
        }
    }

    public void ShowTowerRange(TowerAI Tower)
    {
        // Tower must be non-null; InputUpdate passes whatever TowerAI the hit object carries.
        Vector3 TargetPos = Tower._Base._Trans.position;
        float Range = Tower._Base._Stat._Range;

		// The 10-unit plane scaled by Range * 0.2 spans 2 * Range, so Range 3 gives a scale of 0.6
		// and a circle 6 units wide.
		_TowerRange.transform.localScale = new Vector3(Range * 0.1f * 2.0f, 0.0f, Range * 0.1f * 2.0f);

        // Raised slightly above the height of the tower's base.
        TargetPos.y += s_TOWERRANGE_OFFSET_Y;
        _TowerRange.transform.position = TargetPos;
        _TowerRange.renderer.enabled = true;
    }

	public void HideTowerRange()
	{
        _TowerRange.renderer.enabled = false;
	}
}
