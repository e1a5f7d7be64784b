/*
 * Moves a monster along its way path and reports it to the MonsterManager once it passes the last
 * point. Initialize must run first. It scales the data-set strings by the wave's factors, places
 * the monster on the first point, attaches an HP bar and loads the sounds, and only then sets
 * Running. Update moves the monster while Running and, once dead, removes it after the death
 * animation's length. Both damage paths end in the two-argument SetDamage, which ignores hits
 * unless Running, so each kill is reported once. Aura slow, freeze and hold are end times compared
 * against Time.time on each move.
 */
using System.Globalization;
using UnityEngine;

// 몬스터 하나 : 경로를 따라 걷다가 게이트에 닿으면 게이트 HP 를 깎는다
public class MonsterAI : MonoBehaviour
{
    public int              _ID;
    public eMonsterState    _eState;
    public Transform        _Trans;
    public MonsterListDataSetEntity _Data;

    // 능력치 (웨이브 보정 적용)
    public float            _MaxHP;
    public float            _CurrHP;
    public float            _Speed;
    public float            _ElecResist;
    public float            _FireResist;
    public float            _IceResist;
    public float            _WindResist;
    public int              _Mp;
    public int              _Exp;
    public int              _SkillGage;
    public int              _Atk;

    // 경로
    public cWayPointData    _Way;
    public int              _CurrWayIdx;

    // 감속, 정지
    public float            _HolyFreezeRate;
    public float            _HolyFreezeEndTime;
    public float            _FreezeRate = 1.0f;
    public float            _FreezeEndTime;
    public GameObject       _FreezeEffect;
    public float            _HoldEndTime;

    // 연출
    public Animation        _Ani;
    public Transform        _HpBar;
    public string           _DeadSound;
    public string           _DamagedSound;
    public float            _RemoveTime;

    /// <summary>
    /// Returns false, before the state is set to Running, if no HP bar can be cloned. Stats are
    /// parsed with the invariant culture and scaled. For example, cHP "100" with _HPFactor 1.5
    /// gives 150, and cMP "7" × 1.5 = 10.5 truncates to 10. _Atk is not scaled.
    /// </summary>
    public bool Initialize(int ID, int MobSet, cWayPointData Way, MonsterWave Wave, MonsterListDataSetEntity Data)
    {
        CultureInfo Inv = CultureInfo.InvariantCulture;

        _ID = ID;
        _Data = Data;
        _Trans = transform;

        _MaxHP      = (float)double.Parse(Data.cHP, Inv) * Wave._HPFactor;
        _CurrHP     = _MaxHP;
        _Speed      = (float)double.Parse(Data.cSpeed, Inv) * Wave._SpeedFactor;
        _ElecResist = (float)double.Parse(Data.cElecResist, Inv) * Wave._ElecResistFactor;
        _FireResist = (float)double.Parse(Data.cFireResist, Inv) * Wave._FireResistFactor;
        _IceResist  = (float)double.Parse(Data.cIceResist, Inv) * Wave._IceResistFactor;
        _WindResist = (float)double.Parse(Data.cWindResist, Inv) * Wave._WindResistFactor;
        _Mp         = (int)((float)double.Parse(Data.cMP, Inv) * Wave._MPFactor);
        _Exp        = (int)((float)double.Parse(Data.cExp, Inv) * Wave._ExpFactor);
        _SkillGage  = (int)((float)double.Parse(Data.cSkillGage, Inv) * Wave._SkillGageFactor);
        _Atk        = (int)double.Parse(Data.cAtt, Inv);

        _Way = Way;
        // The monster starts on point 0 and heads for point 1.
        _CurrWayIdx = 1;
        _Trans.position = _Way.WayArray[0];

        //걷기 애니
        _Ani = cUtility.FindAnimationObject(_Trans);
        if (null != _Ani && !cUtility.IsEmptyString(Data.cMoveAni))
        {
            _Ani.CrossFade(Data.cMoveAni);
        }

        //HP 바는 몬스터에 붙여서 따라다니게
        GameObject HpBarObj = null;
        if (!GameManager.s_Inst._EffectMgr.GetClonedEffect(MonsterManager.s_HPBAR_NAME, out HpBarObj))
        {
            cUtility.Error("MonsterAI:Initialize - GetClonedEffect(", MonsterManager.s_HPBAR_NAME, ") Failed!");
            return false;
        }
        _HpBar = HpBarObj.transform;
        _HpBar.parent = _Trans;
        // The bar is parented to the monster, so it follows it at the data's height offset.
        _HpBar.localPosition = new Vector3(0.0f, (float)double.Parse(Data.cHpHeightOffset, Inv), 0.0f);

        //사운드
        _DeadSound = Data.cDeadSound;
        _DamagedSound = Data.cDamagedSound;
        if (!cUtility.IsEmptyXMLString(_DeadSound))
        {
            SoundManager.s_Inst.AddClip(_DeadSound);
        }
        if (!cUtility.IsEmptyXMLString(_DamagedSound))
        {
            SoundManager.s_Inst.AddClip(_DamagedSound);
        }

        _eState = eMonsterState.Running;
        return true;
    }

    public void Update()
    {
        switch (_eState)
        {
            case eMonsterState.Running:
                MoveUpdate();
                break;

            case eMonsterState.Deaded:
                // The state is set to Idle before removal, so a later Update cannot remove the
                // same ID again.
                if (_RemoveTime < Time.time)
                {
                    _eState = eMonsterState.Idle;
                    GameManager.s_Inst._MonsterMgr.RemoveMonster(_ID);
                }
                break;
        }
    }

    // 타워 공격 : 속성 저항(%)만큼 데미지가 줄어든다. 종족 변경된 타워는 원래 속성
    public void SetDamage(int KillerTowerID, float Damage, eTowerType Element)
    {
        // Each advanced tower type uses its base element's resistance, for example Volcano uses
        // fire. Any other type gets no resistance.
        float Resist = 0.0f;
        switch (Element)
        {
            case eTowerType.Electronic:
            case eTowerType.Earth: Resist = _ElecResist; break;
            case eTowerType.Fire:
            case eTowerType.Volcano: Resist = _FireResist; break;
            case eTowerType.Ice:
            case eTowerType.Water: Resist = _IceResist; break;
            case eTowerType.Wind:
            case eTowerType.Storm: Resist = _WindResist; break;
        }

        // Resistance is a percentage, clamped so damage is never negative or raised. 50 damage
        // against fire resistance 30 gives 35. Resistance 150 gives 0, and -20 gives 50.
        SetDamage(KillerTowerID, Damage * Mathf.Clamp(1.0f - Resist / 100.0f, 0.0f, 1.0f));
    }

    // 스킬 공격 : 저항 없음
    public void SetDamage(int KillerTowerID, float Damage)
    {
        // Dead monsters and monsters that reached the gate (both not Running) take no damage and
        // raise no second kill event.
        if (eMonsterState.Running != _eState)
        {
            return;
        }

        _CurrHP -= Damage;
        if (0.0f < _CurrHP)
        {
            // The bar's x scale is the remaining fraction. For example, 90 of 150 HP gives 0.6.
            _HpBar.localScale = new Vector3(_CurrHP / _MaxHP, 1.0f, 1.0f);
            PlaySound(_DamagedSound);
            return;
        }

        //죽음
        _CurrHP = 0.0f;
        _eState = eMonsterState.Deaded;
        cUtility.EnableRender(_HpBar, false);
        PlaySound(_DeadSound);

        // Removal is due now, or after the death animation's length when there is one.
        _RemoveTime = Time.time;
        if (null != _Ani && !cUtility.IsEmptyString(_Data.cDeadAni))
        {
            _Ani.CrossFade(_Data.cDeadAni);
            _RemoveTime += _Ani[_Data.cDeadAni].length;
        }

        GameManager.s_Inst.MonsterDeadEvent(KillerTowerID, _ID, _Exp, _Mp, _SkillGage);
    }

    // 플레이어 오라 안에 있는 동안 Rate 만큼 감속 (0.1 = 10%, Player 가 주기적으로 호출)
    public void SetHolyFreezeByPlayer(float Rate)
    {
        _HolyFreezeRate = Rate;
        // The end time is two check intervals ahead, so the slow survives one late call and ends
        // soon after the monster leaves the aura.
        _HolyFreezeEndTime = Time.time + Player.s_HOLYFREEZECHECK_INTERVAL * 2.0f;
    }

    // Ice Stone : Duration 동안 속도 / Rate
    public void SetFreeze(float Rate, float Duration)
    {
        // Speed is divided by Rate, so rate 2 halves it. A new freeze replaces the rate and end
        // time, and the effect object is cloned only once.
        _FreezeRate = Rate;
        _FreezeEndTime = Time.time + Duration;

        if (null == _FreezeEffect && GameManager.s_Inst._EffectMgr.GetClonedEffect(MonsterManager.s_FREZZE_EFFCT_NAME, out _FreezeEffect))
        {
            _FreezeEffect.transform.parent = _Trans;
            _FreezeEffect.transform.localPosition = Vector3.zero;
        }
    }

    // Shuffle : Duration 동안 정지
    public void SetHold(float Duration)
    {
        _HoldEndTime = Time.time + Duration;
    }

    private void MoveUpdate()
    {
        // While held, the monster neither moves nor removes an expired freeze effect.
        if (_HoldEndTime > Time.time)
        {
            return;
        }

        // The slows stack. Speed 4 with an aura rate of 0.25 gives 3, and then a freeze rate of 2
        // gives 1.5.
        float Speed = _Speed;
        if (_HolyFreezeEndTime > Time.time)
        {
            Speed *= 1.0f - _HolyFreezeRate;
        }
        if (_FreezeEndTime > Time.time)
        {
            Speed /= _FreezeRate;
        }
        else if (null != _FreezeEffect)
        {
            GameObject.Destroy(_FreezeEffect);
            _FreezeEffect = null;
        }

        float MoveDist = Speed * Time.deltaTime;
        // One frame's distance can pass several points. For example, with 3 to move and the next
        // point 1 away, the monster snaps to that point and carries 2 on toward the following one.
        while (0.0f < MoveDist)
        {
            Vector3 Dir = _Way.WayArray[_CurrWayIdx] - _Trans.position;
            float Dist = Dir.magnitude;
            if (Dist > MoveDist)
            {
                Dir.Normalize();
                _Trans.position = _Trans.position + Dir * MoveDist;
                _Trans.rotation = Quaternion.LookRotation(Dir);
                return;
            }

            //웨이포인트 도착
            _Trans.position = _Way.WayArray[_CurrWayIdx];
            MoveDist -= Dist;
            _CurrWayIdx++;

            // Past the last index (Size - 1), the monster goes Idle, so it stops moving and
            // ignores damage before the manager is told.
            if (_Way.Size <= _CurrWayIdx)
            {
                //게이트 도착
                _eState = eMonsterState.Idle;
                GameManager.s_Inst._MonsterMgr.MonsterReachedDestinationNotify(_ID, this);
                return;
            }
        }
    }

    private void PlaySound(string Sound)
    {
        if (!cUtility.IsEmptyXMLString(Sound))
        {
            SoundManager.s_Inst.PlayEffect(_Trans.position, Sound);
        }
    }
}
