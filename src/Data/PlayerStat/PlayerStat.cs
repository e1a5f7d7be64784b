/*
 * Holds the player's run-time numbers (level, experience, mana, skill points, skill gauge and
 * per-skill levels) together with the per-level skill tables they are read from. InitSkillData
 * splits a SkillList into one list per skill type, where an entry's position is its skill level
 * minus one. SetSkillLevelUp advances a level counter and copies the matching entry's value into
 * the active rate. SetPlayerLevel and LevelupPlayer copy level-table rows into the stat fields.
 * SetPlayerData binds animation clips and movement defaults from a Player. PlayerTableData is an
 * XmlSerializer root shaped like the other data tables.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

[XmlRoot("Data")]
public class PlayerTableData
{
    [XmlArray("Fields"), XmlArrayItem("DataSet")]
    public PlayerTableDataSetEntity[] Data
    {
        // Each read returns a fresh array copied from the list.
        get { return _Row.ToArray(); }
        set { _Row = new List<PlayerTableDataSetEntity>(value); }
    }
	
	List<PlayerTableDataSetEntity>	_Row	= new List<PlayerTableDataSetEntity>();
}

// 플레이어 능력치 (레벨, MP, EXP, SP, 스킬)
public class cPlayerStat
{
    public ePlayerState     _eState;

    public int              _PlayerLevel;
    public int              _CurrExp;
    public int              _NextLevelExp;
    public int              _CurrSp;
    public int              _CurrMp;
    public int              _MaxMp;
    public int              _CurrSG;
    public int              _CurrMaxSG;

    public int              _InsiteLv;
    public int              _HasteLv;
    public int              _MightLv;
    public int              _HolyFreezeLv;
    public int              _MeteorLv;
    public int              _IceStoneLv;
    public int              _ShuffleLv;

    public float            _AuraRange;
    public float            _HasteRate;
    public float            _MightRate;
    public float            _HolyFreezeRate;

    public float            _MoveSpeed;
    public float            _SpeedSmoothing;

    public AnimationClip    _PlayerIdle;
    public AnimationClip    _PlayerIdle_Wait;
    public AnimationClip    _PlayerMoveing;

    public List<SkillInsiteData>        _SkillInsiteList        = new List<SkillInsiteData>();
    public List<SkillHasteData>         _SkillHasteList         = new List<SkillHasteData>();
    public List<SkillMightData>         _SkillMightList         = new List<SkillMightData>();
    public List<SkillHolyFreezeData>    _SkillHolyFreezeList    = new List<SkillHolyFreezeData>();
    public List<SkillMeteorData>        _SkillMeteorList        = new List<SkillMeteorData>();
    public List<SkillIceStoneData>      _SkillIceStoneList      = new List<SkillIceStoneData>();
    public List<SkillShuffleData>       _SkillShuffleList       = new List<SkillShuffleData>();

    public static float     s_MOVESPEED         = 3.0f;         // 이동 속도
    public static float     s_SPEEDSMOOTHING    = 10.0f;        // 이동 속도 보간

    // 플레이어 모델의 애니 클립 이름
    public static string    s_ANI_IDLE          = "Idle";
    public static string    s_ANI_IDLE_WAIT     = "Idle_Wait";
    public static string    s_ANI_MOVE          = "Move";

    public void SetPlayerData(Player Owner)
    {
        _eState = ePlayerState.Idle;

        // Clips are looked up by the static names below, and the Assert requires all three to
        // exist on the owner's animation component.
        _PlayerIdle = Owner.animation.GetClip(s_ANI_IDLE);
        _PlayerIdle_Wait = Owner.animation.GetClip(s_ANI_IDLE_WAIT);
        _PlayerMoveing = Owner.animation.GetClip(s_ANI_MOVE);
        cUtility.Assert(null != _PlayerIdle && null != _PlayerIdle_Wait && null != _PlayerMoveing);

        // Speed and smoothing are reset to the static defaults on each call, so changes to
        // s_MOVESPEED or s_SPEEDSMOOTHING take effect only the next time this runs.
        _MoveSpeed = s_MOVESPEED;
        _SpeedSmoothing = s_SPEEDSMOOTHING;
    }

    // SkillList 의 Type 별로 스킬 레벨 목록을 만든다 (행 순서 = 레벨 순서)
    public void InitSkillData(SkillList Table)
    {
        // Clearing first lets this run again without stacking duplicate levels. _CurrMaxSG is not
        // reset, so a second call can only keep or raise the gauge maximum.
        _SkillInsiteList.Clear();
        _SkillHasteList.Clear();
        _SkillMightList.Clear();
        _SkillHolyFreezeList.Clear();
        _SkillMeteorList.Clear();
        _SkillIceStoneList.Clear();
        _SkillShuffleList.Clear();

        for (int ii = 0; Table.GetSize() > ii; ++ii)
        {
            SkillListDataSetEntity Row = Table.Get(ii);
            // Enum.Parse throws for a Type string that is not an eSkillType name, so one bad row
            // stops the build with the lists partly filled. A parsed type with no case here is
            // skipped but still counts toward the gauge maximum.
            switch ((eSkillType)System.Enum.Parse(typeof(eSkillType), Row.cType))
            {
                case eSkillType.Insite: _SkillInsiteList.Add(new SkillInsiteData(Row)); break;
                case eSkillType.Haste: _SkillHasteList.Add(new SkillHasteData(Row)); break;
                case eSkillType.Might: _SkillMightList.Add(new SkillMightData(Row)); break;
                case eSkillType.HolyFreeze: _SkillHolyFreezeList.Add(new SkillHolyFreezeData(Row)); break;
                case eSkillType.Meteor: _SkillMeteorList.Add(new SkillMeteorData(Row)); break;
                case eSkillType.IceStone: _SkillIceStoneList.Add(new SkillIceStoneData(Row)); break;
                case eSkillType.Shuffle: _SkillShuffleList.Add(new SkillShuffleData(Row)); break;
            }

            //스킬 게이지 최대치 = 가장 많이 드는 액티브 스킬
            _CurrMaxSG = Mathf.Max(_CurrMaxSG, (int)double.Parse(Row.cSkillGage));
        }
    }

    // 스테이지 시작 : 저장된 레벨과 경험치, MP 는 가득
    public void SetPlayerLevel(int CurExp, PlayerLevelTable Table)
    {
        // MP is refilled to the new maximum, while experience comes from the caller. A max-level
        // row sets _NextLevelExp to 0 whatever its _NextExp holds.
        _PlayerLevel = Table._Level;
        _CurrExp = CurExp;
        _NextLevelExp = Table._IsMaxLevel ? 0 : Table._NextExp;
        _MaxMp = Table._MaxMP;
        _CurrMp = _MaxMp;
    }

    // 레벨업 : Table 은 올라간 레벨의 행, 남은 경험치는 이어서
    public void LevelupPlayer(int SumExp, PlayerLevelTable Table)
    {
        // Unlike SetPlayerLevel, this leaves _CurrMp unchanged while _MaxMp may rise, and skill
        // points accumulate by the row's _AddSp. One call jumps straight to Table's level, so
        // collecting the _AddSp of several levels takes one call per level row.
        _PlayerLevel = Table._Level;
        _CurrExp = SumExp;
        _NextLevelExp = Table._IsMaxLevel ? 0 : Table._NextExp;
        _MaxMp = Table._MaxMP;
        _CurrSp += Table._AddSp;
    }

    // 다음 레벨이 있고 최대치를 넘지 않으면 한 레벨 올리고, 레벨이 주는 값을 적용
    public bool SetSkillLevelUp(eSkillType Type)
    {
        // Skill points are neither checked nor spent here; the caller decides whether a level-up
        // is allowed.
        switch( Type )
        {
            case eSkillType.Insite:
                // The level counter is also the index of the next entry. At _InsiteLv 0 the check
                // reads entry 0, and after the increment entry 0 (index _InsiteLv - 1) supplies
                // the range. With 3 entries and no IsMaxSkill flag, levels 1 to 3 succeed and the
                // fourth call returns false because Count 3 <= 3. An entry flagged IsMaxSkill is
                // never applied.
                if( _SkillInsiteList.Count <= _InsiteLv || _SkillInsiteList[_InsiteLv].IsMaxSkill )
                {
                    return false;
                }
                _InsiteLv++;
                _AuraRange = _SkillInsiteList[_InsiteLv - 1].Range;
                break;

            case eSkillType.Might:
                if( _SkillMightList.Count <= _MightLv || _SkillMightList[_MightLv].IsMaxSkill )
                {
                    return false;
                }
                _MightLv++;
                _MightRate = _SkillMightList[_MightLv - 1].AttackIncrease;
                break;

            case eSkillType.Haste:
                if( _SkillHasteList.Count <= _HasteLv || _SkillHasteList[_HasteLv].IsMaxSkill )
                {
                    return false;
                }
                _HasteLv++;
                _HasteRate = _SkillHasteList[_HasteLv - 1].SpeedRate;
                break;

            case eSkillType.HolyFreeze:
                if( _SkillHolyFreezeList.Count <= _HolyFreezeLv || _SkillHolyFreezeList[_HolyFreezeLv].IsMaxSkill )
                {
                    return false;
                }
                _HolyFreezeLv++;
                _HolyFreezeRate = _SkillHolyFreezeList[_HolyFreezeLv - 1].HolyFreeze;
                break;

            case eSkillType.Meteor:
                if( _SkillMeteorList.Count <= _MeteorLv || _SkillMeteorList[_MeteorLv].IsMaxSkill )
                {
                    return false;
                }
                // Meteor, IceStone and Shuffle only advance their counters; no row value is copied
                // into a field for them here.
                _MeteorLv++;
                break;

            case eSkillType.IceStone:
                if( _SkillIceStoneList.Count <= _IceStoneLv || _SkillIceStoneList[_IceStoneLv].IsMaxSkill )
                {
                    return false;
                }
                _IceStoneLv++;
                break;

            case eSkillType.Shuffle:
                if( _SkillShuffleList.Count <= _ShuffleLv || _SkillShuffleList[_ShuffleLv].IsMaxSkill )
                {
                    return false;
                }
                _ShuffleLv++;
                break;

            default:
                // Reached for a Type with no case above, and no level changes.
                cUtility.Error( "cPlayerStat::SetSkillLevelUp - Unknown Skill Type!" );
                return false;
        }

        return true;
    }
}
