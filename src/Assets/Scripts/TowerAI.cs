/*
 * A placed tower attacks monsters on its own each frame. Initialize builds a cTowerBase holding
 * the stat, type and transform, picks the hit effect for the element, and registers effects and
 * sounds. Update then keeps the upgrade-able effect in step with the player's MP, keeps or picks a
 * target through MonsterManager, and when the cooldown is over plays the effects and deals damage,
 * boosted while the player stands within aura range. cTowerBase holds the id of the upgrade-able
 * effect, which TowerAI starts and the stop paths reset.
 */
using System.Collections.Generic;
using UnityEngine;

// 설치된 타워의 공통 정보
public class cTowerBase
{
    public TowerStat    _Stat;
    public eTowerType   _RTTI;
    public int          _WarpCount;
    /// <summary>
    /// -1 means no upgrade-able effect is playing; any other value is the id EffectManager gave
    /// back from Play.
    /// </summary>
    public int          _CurUpgradeAbleEffectID = -1;
    public Transform    _Trans;

    // 업그레이드, 종족 변경 직전에 불림
    public void OnUpgradeTower()
    {
        // Resets the effect id to -1, so a later UpdateUpgradeAbleEffect can start a new effect if
        // MP allows.
        StopUpgradeAbleEffect();
        SoundManager.s_Inst.PlayEffect(_Trans.position, _Stat._UpgradeSound);
    }

    public void StopUpgradeAbleEffect()
    {
        // Calling this twice does nothing more, since after the first stop the id is -1.
        if (-1 != _CurUpgradeAbleEffectID)
        {
            GameManager.s_Inst._EffectMgr.Stop(_CurUpgradeAbleEffectID);
            _CurUpgradeAbleEffectID = -1;
        }
    }

    public void PlaySellSound()
    {
        SoundManager.s_Inst.PlayEffect(_Trans.position, _Stat._SellSound);
    }
}

public class TowerAI : MonoBehaviour
{
    public static float s_DAMAGEEFFECT_DURATION = 0.5f;
    public static string s_UPGRADEABLE_EFFECT = "Effect/UpgradeAble";

    public int          _TowerID;
    public int          _KillCount;
    public Transform    _Trans;
    public cTowerBase   _Base;

    public int          _TargetID = -1;                 // 공격중인 몬스터 ID
    public float        _NextAttackTime;
    public string       _DamageEffect;                  // 속성별 피격 이펙트 (TowerManager 가 읽어둔 것)

    public bool Initialize(TowerStat Stat, eTowerType Type, Vector3 Pos)
    {
        return Initialize(Stat, Type, Pos, false);
    }

    // SameObject : 같은 Prefab 으로 업그레이드 되어 이 객체를 그대로 쓴다 (Tower 레이어와 Collider 는 Prefab 에 있음)
    public bool Initialize(TowerStat Stat, eTowerType Type, Vector3 Pos, bool SameObject)
    {
        if (null == Stat)
        {
            cUtility.Error("TowerAI::Initialize - Stat is null!");
            return false;
        }

        _Trans = transform;
        _Trans.position = Pos;

        _Base = new cTowerBase();
        _Base._Stat = Stat;
        _Base._RTTI = Type;
        _Base._WarpCount = Stat._WarpCount;
        _Base._Trans = _Trans;

        // Storm shares the wind hit effect, Volcano the fire one and Water the ice one; any other
        // type fails initialization.
        switch (Type)
        {
            case eTowerType.Electronic: _DamageEffect = TowerManager.s_ELEC_DAMAGEEFFECT; break;
            case eTowerType.Wind:
            case eTowerType.Storm: _DamageEffect = TowerManager.s_WIND_DAMAGEEFFECT; break;
            case eTowerType.Fire:
            case eTowerType.Volcano: _DamageEffect = TowerManager.s_FIRE_DAMAGEEFFECT; break;
            case eTowerType.Ice:
            case eTowerType.Water: _DamageEffect = TowerManager.s_ICE_DAMAGEEFFECT; break;
            case eTowerType.Earth: _DamageEffect = TowerManager.s_EARTH_DAMAGEEFFECT; break;
            default:
                cUtility.Error("TowerAI::Initialize - Wrong Type ", Type.ToString());
                return false;
        }

        if (!GameManager.s_Inst._EffectMgr.AddInstance(s_UPGRADEABLE_EFFECT))
        {
            cUtility.Error("TowerAI::Initialize - _EffectMgr.AddInstance(", s_UPGRADEABLE_EFFECT, ") Failed!");
            return false;
        }

        AddSound(Stat._AttackSound);
        AddSound(Stat._SellSound);
        AddSound(Stat._UpgradeSound);

        _TargetID = -1;
        // Setting the next attack to now lets the tower fire on its first frame that has a target.
        _NextAttackTime = Time.time;

        return true;
    }

    // 업그레이드로 버려지거나 다시 초기화 되기 전에 불림
    public void Clear()
    {
        // A null _Base makes Update return early until Initialize runs again.
        _TargetID = -1;
        _Base = null;
    }

    public void Update()
    {
        if (null == _Base || null == GameManager.s_Inst._MonsterMgr)
        {
            return;
        }

        // Runs before the target search, so the effect follows MP even while nothing is in range.
        UpdateUpgradeAbleEffect();

        MonsterManager MonMgr = GameManager.s_Inst._MonsterMgr;

        MonsterAI Target = FindTarget(MonMgr);
        if (null == Target)
        {
            return;
        }

        // The cooldown is checked after FindTarget, so the target id stays current between
        // attacks.
        if (_NextAttackTime > Time.time)
        {
            return;
        }

        // 플레이어 오라 안이면 Might, Haste 적용
        float Attack = _Base._Stat._Attack;
        float AttackSpeed = _Base._Stat._AttackSpeed;
        cPlayerStat PlayerStat = GameManager.s_Inst._PlayerScript._Stat;
        if (IsInRange(GameManager.s_Inst._PlayerScript._Trans.position, PlayerStat._AuraRange))
        {
            Attack *= 1f + PlayerStat._MightRate;
            AttackSpeed *= 1f + PlayerStat._HasteRate;
        }
        // Example: AttackSpeed 2 with HasteRate 0.5 gives 3 attacks a second, so the next attack
        // comes 1/3 s later; MightRate 0.2 turns Attack 10 into 12.
        _NextAttackTime = Time.time + 1f / AttackSpeed;

        Vector3 TargetPos = Target._Trans.position;
        GameManager.s_Inst._EffectMgr.Play(TargetPos, Quaternion.identity, _DamageEffect, s_DAMAGEEFFECT_DURATION);
        SoundManager.s_Inst.PlayEffect(_Trans.position, _Base._Stat._AttackSound);

        Target.SetDamage(_TowerID, Attack, _Base._Stat._Type);
    }

    // 판매로 없어질때
    public void OnDestroy()
    {
        // Skips when Clear already dropped _Base or no GameManager instance exists.
        if (null != _Base && null != GameManager.s_Inst)
        {
            _Base.StopUpgradeAbleEffect();
        }
    }

    // 다음 레벨로 올릴 MP 가 있으면 타워 위에 UpgradeAble 이펙트
    void UpdateUpgradeAbleEffect()
    {
        // Passes the current level; the effect shows only if a stat comes back and its MP cost is
        // no more than the player's current MP.
        TowerStat NextStat = GameManager.s_Inst._TowerMgr.GetTowerStat(_Base._RTTI, _Base._Stat._Level);
        bool bAble = null != NextStat && NextStat._MpCost <= GameManager.s_Inst._PlayerScript._Stat._CurrMp;

        if (bAble && -1 == _Base._CurUpgradeAbleEffectID)
        {
            GameObject EffectObj = null;
            // Play writes the new effect id straight into _Base; the effect is placed on the tower
            // once, when it starts.
            if (GameManager.s_Inst._EffectMgr.Play(s_UPGRADEABLE_EFFECT, out EffectObj, out _Base._CurUpgradeAbleEffectID))
            {
                EffectObj.transform.position = _Trans.position;
            }
        }
        else if (!bAble)
        {
            _Base.StopUpgradeAbleEffect();
        }
    }

    // 지금 대상이 살아서 사거리 안이면 그대로, 아니면 사거리 안의 가장 가까운 몬스터
    MonsterAI FindTarget(MonsterManager MonMgr)
    {
        MonsterAI Target = null;
        // A target that is still alive but has left range is dropped, and the search below runs.
        if (MonMgr.IsLiveMonster(_TargetID))
        {
            Target = MonMgr._Monsters[_TargetID];
            if (IsInRange(Target._Trans.position, _Base._Stat._Range))
            {
                return Target;
            }
        }

        List<MonsterAI> MonList = null;
        MonMgr.GetMonstersByRange(_Trans.position, _Base._Stat._Range, out MonList);

        Target = null;
        float MinDist = float.MaxValue;
        foreach (MonsterAI Each in MonList)
        {
            Vector3 Dist = Each._Trans.position - _Trans.position;
            Dist.y = 0;
            // Only monsters in the Running state can be chosen; distance ignores height, as in
            // IsInRange.
            if (Each._eState == eMonsterState.Running && Dist.magnitude < MinDist)
            {
                MinDist = Dist.magnitude;
                Target = Each;
            }
        }

        // Set to -1 when nothing qualifies, so the next frame searches from scratch.
        _TargetID = (null == Target) ? -1 : Target._ID;
        return Target;
    }

    void AddSound(string Sound)
    {
        if (!cUtility.IsEmptyString(Sound))
        {
            SoundManager.s_Inst.AddClip(Sound);
        }
    }

    bool IsInRange(Vector3 Pos, float Range)
    {
        Vector3 Dist = Pos - _Trans.position;
        Dist.y = 0;
        // Compares on the ground plane with a strict less-than. With the tower at (0,0,0) and a
        // monster at (3,5,4), the distance is 5, so Range 5 misses it.
        return Dist.magnitude < Range;
    }
}
