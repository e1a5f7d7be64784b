/*
 * Ice Stone skill: takes range, attack and gauge cost from its data, damages every monster in
 * range as the base does, then freezes each one with the fixed rate and time from
 * SkillIceStoneData.
 */
using UnityEngine;

// Ice Stone : 지점 주변 몬스터에 데미지 + 일정 시간 얼림
public class ActiveSkillIceStone : ActiveSkillBase
{
    public ActiveSkillIceStone( Player Owner ) : base( Owner )
    {
        _EffectName = s_ICESTONE_EFFECT;
    }

    public override void Initialize( SkillIceStoneData Data )
    {
        _SkillRange     = Data.SkillRange;
        _SkillAttack    = Data.SkillAttack;
        _SkillGageReq   = Data.SkillGageReq;
    }

    protected override void HitMonster( MonsterAI Monster )
    {
        base.HitMonster( Monster );
        Monster.SetFreeze( SkillIceStoneData.s_FREEZERATE, SkillIceStoneData.s_FREEZETIME );
    }
}
