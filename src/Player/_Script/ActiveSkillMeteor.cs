/*
 * Meteor skill: copies range, attack and gauge cost from its data and keeps the base's plain
 * damage on every monster in range.
 */
using UnityEngine;

// Meteor : 지점 주변 몬스터에 데미지
public class ActiveSkillMeteor : ActiveSkillBase
{
    public ActiveSkillMeteor( Player Owner ) : base( Owner )
    {
        _EffectName = s_METEOR_EFFECT;
    }

    public override void Initialize( SkillMeteorData Data )
    {
        _SkillRange     = Data.SkillRange;
        _SkillAttack    = Data.SkillAttack;
        _SkillGageReq   = Data.SkillGageReq;
    }
}
