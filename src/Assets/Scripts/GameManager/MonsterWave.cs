/*
 * Holds one wave's spawn plan and its progress: nine per-wave multipliers and up to three monster
 * sets, each with a name, a count and a spawn interval. The three Initialize variants differ only
 * in which difficulty table row they read, and all pass its strings to InitializeData, which
 * parses them and resets progress. Update is called repeatedly while the wave runs. It spawns one
 * monster of the current set each time Time.time reaches _NextCreateTime, rotates the waypoint
 * index, and moves on through the sets, skipping empty ones, until it hands control back to
 * MonsterManager.
 */
using System.Globalization;
using UnityEngine;

// 한 웨이브의 몬스터 등장 정보 (WaveList 한 줄)
public class MonsterWave
{
    /// <summary>
    /// Sizes the three set arrays at construction, and is the bound for every set loop and for the
    /// wave-end check.
    /// </summary>
    public static int s_MOBSET_COUNT = 3;

    // 웨이브 보정치
    public float _HPFactor;
    public float _SpeedFactor;
    public float _MPFactor;
    public float _ElecResistFactor;
    public float _IceResistFactor;
    public float _FireResistFactor;
    public float _WindResistFactor;
    public float _ExpFactor;
    public float _SkillGageFactor;

    // 몬스터 세트 : 이름, 마리수, 등장 간격(초)
    public string[] _MobName = new string[s_MOBSET_COUNT];
    public int[] _MobCount = new int[s_MOBSET_COUNT];
    public float[] _Interval = new float[s_MOBSET_COUNT];

    /// <summary>
    /// Incremented after each spawn and wrapped by the waypoint count, so with 3 waypoints
    /// consecutive monsters get paths 0, 1, 2, 0.
    /// </summary>
    public int _CurrentWayIndex;        // 다음 몬스터가 탈 경로
    public int _CurrSet;                // 지금 내보내는 세트
    public int _CreatedCount;           // 지금 세트에서 내보낸 마리수
    /// <summary>
    /// Compared with Time.time; it is reset to 0 on init, so the first monster spawns on the first
    /// Update.
    /// </summary>
    public float _NextCreateTime;       // 다음 몬스터가 나올 시간

    public bool Initialize(WaveListDataSetEntity Data)
    {
        return InitializeData(Data.cHPFactor, Data.cSpeedFactor, Data.cMPFactor,
                              Data.cElecResistFactor, Data.cIceResistFactor, Data.cFireResistFactor, Data.cWindResistFactor,
                              Data.cExpFactor, Data.cSkillGageFactor,
                              new string[] { Data.cMob1, Data.cMob2, Data.cMob3 },
                              new string[] { Data.cCount1, Data.cCount2, Data.cCount3 },
                              new string[] { Data.cInterval1, Data.cInterval2, Data.cInterval3 });
    }

    public bool InitializeHard(WaveList_HardDataSetEntity Data)
    {
        return InitializeData(Data.cHPFactor, Data.cSpeedFactor, Data.cMPFactor,
                              Data.cElecResistFactor, Data.cIceResistFactor, Data.cFireResistFactor, Data.cWindResistFactor,
                              Data.cExpFactor, Data.cSkillGageFactor,
                              new string[] { Data.cMob1, Data.cMob2, Data.cMob3 },
                              new string[] { Data.cCount1, Data.cCount2, Data.cCount3 },
                              new string[] { Data.cInterval1, Data.cInterval2, Data.cInterval3 });
    }

    public bool InitializeHell(WaveList_HellDataSetEntity Data)
    {
        return InitializeData(Data.cHPFactor, Data.cSpeedFactor, Data.cMPFactor,
                              Data.cElecResistFactor, Data.cIceResistFactor, Data.cFireResistFactor, Data.cWindResistFactor,
                              Data.cExpFactor, Data.cSkillGageFactor,
                              new string[] { Data.cMob1, Data.cMob2, Data.cMob3 },
                              new string[] { Data.cCount1, Data.cCount2, Data.cCount3 },
                              new string[] { Data.cInterval1, Data.cInterval2, Data.cInterval3 });
    }

    //MonsterManager 가 웨이브 진행중일때 호출
    public void Update()
    {
        MonsterManager MonsterMgr = GameManager.s_Inst._MonsterMgr;

        //다 내보냈으면 다음 웨이브로
        if (s_MOBSET_COUNT <= _CurrSet)
        {
            // Reached once _CurrSet passes the last set, including on the first Update when every
            // set was empty, and repeated on each later call.
            MonsterMgr.OnChageNextWave();
            return;
        }

        if (_NextCreateTime > Time.time)
        {
            return;
        }

        // Spawns from the current set; this object is passed along with the set index.
        MonsterMgr.CreateMonster(this, _CurrSet, _MobName[_CurrSet]);

        //경로는 돌아가면서
        _CurrentWayIndex = (_CurrentWayIndex + 1) % MonsterMgr._WayPoints.Count;
        // Uses the interval of the set just spawned from, so when this spawn finishes a set, the
        // next set's first monster still waits this long.
        _NextCreateTime = Time.time + _Interval[_CurrSet];

        _CreatedCount++;
        // With a count of 5, the fifth spawn moves to the next set and resets the per-set counter.
        if (_MobCount[_CurrSet] <= _CreatedCount)
        {
            _CurrSet++;
            _CreatedCount = 0;
            SkipEmptySet();
        }
    }

    private bool InitializeData(string HPFactor, string SpeedFactor, string MPFactor,
                                string ElecResistFactor, string IceResistFactor, string FireResistFactor, string WindResistFactor,
                                string ExpFactor, string SkillGageFactor, string[] Mob, string[] Count, string[] Interval)
    {
        CultureInfo Inv = CultureInfo.InvariantCulture;

        // Invariant culture makes "1.5" parse the same on any device locale; an empty or malformed
        // string throws and leaves Initialize.
        _HPFactor = (float)double.Parse(HPFactor, Inv);
        _SpeedFactor = (float)double.Parse(SpeedFactor, Inv);
        _MPFactor = (float)double.Parse(MPFactor, Inv);
        _ElecResistFactor = (float)double.Parse(ElecResistFactor, Inv);
        _IceResistFactor = (float)double.Parse(IceResistFactor, Inv);
        _FireResistFactor = (float)double.Parse(FireResistFactor, Inv);
        _WindResistFactor = (float)double.Parse(WindResistFactor, Inv);
        _ExpFactor = (float)double.Parse(ExpFactor, Inv);
        _SkillGageFactor = (float)double.Parse(SkillGageFactor, Inv);

        for (int ii = 0; s_MOBSET_COUNT > ii; ++ii)
        {
            _MobName[ii] = Mob[ii];
            // Count and interval are parsed only for a named set; on a fresh instance an unnamed
            // set keeps count 0, which SkipEmptySet treats as empty.
            if (!cUtility.IsEmptyXMLString(Mob[ii]))
            {
                // Parsed as double and truncated, so "3.0" gives 3.
                _MobCount[ii] = (int)double.Parse(Count[ii], Inv);
                _Interval[ii] = (float)double.Parse(Interval[ii], Inv);
            }
        }

        _CurrentWayIndex = 0;
        _CurrSet = 0;
        _CreatedCount = 0;
        _NextCreateTime = 0.0f;
        // Places _CurrSet on the first set that has monsters before Update runs.
        SkipEmptySet();

        return true;
    }

    //몬스터가 없는 세트는 건너뜀
    private void SkipEmptySet()
    {
        // The bound check comes first so the array is never indexed at 3.
        while (s_MOBSET_COUNT > _CurrSet && 0 >= _MobCount[_CurrSet])
        {
            _CurrSet++;
        }
    }
}
