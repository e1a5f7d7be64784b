/*
 * Shuffle skill: damages monsters within a fixed radius of 3 around the picked point, then holds
 * each one for HoldTime seconds taken from its data.
 */
using UnityEngine;

// Shuffle : 지점 주변 몬스터에 데미지 + HoldTime 동안 묶어둠
public class ActiveSkillShuffle : ActiveSkillBase
{
    public static float s_SKILLRANGE = 3.0f;       // SkillShuffleData 에 범위가 없어서 고정

    /// <summary>
    /// Copied from Data in Initialize and passed to every monster the skill hits.
    /// </summary>
    public float        _HoldTime;

    public ActiveSkillShuffle( Player Owner ) : base( Owner )
    {
        _EffectName = s_SHUFFLE_EFFECT;
    }

    public override void Initialize( SkillShuffleData Data )
    {
        _SkillRange     = s_SKILLRANGE;
        _SkillAttack    = Data.SkillAttack;
        _SkillGageReq   = Data.SkillGageReq;
        _HoldTime       = Data.HoldTime;
    }

    protected override void HitMonster( MonsterAI Monster )
    {
        base.HitMonster( Monster );
        Monster.SetHold( _HoldTime );
    }
}
