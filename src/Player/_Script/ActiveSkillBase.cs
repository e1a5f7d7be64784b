/*
 * Runs one active skill from input to damage. WaitInputUpdate waits for a single finished touch,
 * maps it to a ground point and starts the cast animation. Update then moves Casting to Damaged
 * once the cast time passes, hits every monster within range of the point in one frame through the
 * virtual HitMonster, and in Ended takes the skill gauge and reports completion to GameManager.
 * Subclasses set the effect name in their constructor, and the range, attack and gauge cost in
 * their own Initialize overload.
 */
using UnityEngine;
using System.Collections.Generic;

// 액티브 스킬 (Meteor, IceStone, Shuffle) 공통 : 지점 입력 대기 -> 시전 -> 범위 안 몬스터 데미지 -> 종료
public class ActiveSkillBase
{
    public static string    s_CAST_ANI_NAME = "Skill";     // Player Cast Animation Clip Name.
    public static float     s_EFFECT_DURATION = 1.0f;

    public Player           _Owner;
    public eSkillSequence   _eSequence;

    public AnimationClip    _CurrAni;                       // Player Animation of Current Sequence.

    public Vector3          _TargetPos;                     // Picked Ground Position.
    public float            _SkillRange;
    public float            _SkillAttack;
    public int              _SkillGageReq;
    public string           _EffectName;                    // Skill Effect Prefab Name ( CachePrefabDatas ).

    public float            _CastEndTime;

    public ActiveSkillBase( Player Owner )
    {
        _Owner      = Owner;
        _eSequence  = eSkillSequence.WaitInput;
        _CurrAni    = Owner._Stat._PlayerIdle;
    }

    // 스킬 이펙트 프리팹
    public static string    s_METEOR_EFFECT     = "Effect/Meteor";
    public static string    s_ICESTONE_EFFECT   = "Effect/IceStone";
    public static string    s_SHUFFLE_EFFECT    = "Effect/Shuffle";

    /// <summary>
    /// Adds the three skill effects to EffectManager. The || chain stops at the first failure,
    /// leaves the later effects unadded, and logs one error.
    /// </summary>
    public static void CachePrefabDatas()
    {
        EffectManager   EffectMgr = GameManager.s_Inst._EffectMgr;

        if( !EffectMgr.AddInstance( s_METEOR_EFFECT ) ||
            !EffectMgr.AddInstance( s_ICESTONE_EFFECT ) ||
            !EffectMgr.AddInstance( s_SHUFFLE_EFFECT ) )
        {
            cUtility.Error( "ActiveSkillBase::CachePrefabDatas - EffectMgr.AddInstance() Failed!" );
        }
    }

    /// <summary>
    /// Each subclass overrides only the overload for its own data, so passing another skill's data
    /// ends up here and logs an error.
    /// </summary>
    public virtual void Initialize( SkillMeteorData Data )
    {
        cUtility.Error( "ActiveSkillBase::Initialize - Not Meteor Skill!" );
    }

    public virtual void Initialize( SkillIceStoneData Data )
    {
        cUtility.Error( "ActiveSkillBase::Initialize - Not IceStone Skill!" );
    }

    public virtual void Initialize( SkillShuffleData Data )
    {
        cUtility.Error( "ActiveSkillBase::Initialize - Not Shuffle Skill!" );
    }

    public void Update()
    {
        switch( _eSequence )
        {
            case eSkillSequence.Casting:
                // Example: a touch at Time 10 with a 1.5 s cast clip sets the end to 11.5, and the
                // first frame after 11.5 moves on.
                if( _CastEndTime < Time.time )
                {
                    _eSequence = eSkillSequence.Damaged;
                }
                break;

            case eSkillSequence.Damaged:
                {
                    GameManager.s_Inst._EffectMgr.Play( _TargetPos, Quaternion.identity, _EffectName, s_EFFECT_DURATION );

                    List<MonsterAI>     MonList = null;
                    GameManager.s_Inst._MonsterMgr.GetMonstersByRange( _TargetPos, _SkillRange, out MonList );

                    foreach( MonsterAI Each in MonList )
                    {
                        HitMonster( Each );
                    }

                    _eSequence = eSkillSequence.Ended;
                }
                break;

            case eSkillSequence.Ended:
                // The gauge is paid only here, after the damage, not when the cast starts.
                _Owner._Stat._CurrSG -= _SkillGageReq;
                GameManager.s_Inst.ActiveSkillUseComplete();
                break;
        }
    }

    // 땅을 터치하면 그 지점에 시전
    public void WaitInputUpdate()
    {
        if( eSkillSequence.WaitInput != _eSequence )
        {
            return;
        }

        // Only a single touch in its Ended phase counts; more than one touch, or a finger still
        // down, is ignored.
        if( 1 != cUtility.GetTouchCnt() || TouchPhase.Ended != cUtility.GetTouchPhase( 0 ) )
        {
            return;
        }

        Ray             PickRay     = Camera.mainCamera.ScreenPointToRay( cUtility.GetTouchPos( 0 ) );
        Vector3         WorldPos    = Vector3.zero;

        // A ray that finds no ground point leaves the skill waiting for another touch.
        if( !_Owner.GetWorldPosByWorldRay( PickRay, out WorldPos ) )
        {
            return;
        }

        _TargetPos      = WorldPos;
        _CurrAni        = _Owner._Ani.GetClip( s_CAST_ANI_NAME );
        _CastEndTime    = Time.time + _Owner._Ani[ s_CAST_ANI_NAME ].length;
        _eSequence      = eSkillSequence.Casting;
    }

    protected virtual void HitMonster( MonsterAI Monster )
    {
        // Passes -1 in the attacker slot, where towers pass their own ID.
        Monster.SetDamage( -1, _SkillAttack );
    }
}
