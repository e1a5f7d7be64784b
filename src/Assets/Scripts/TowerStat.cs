/*
 * Builds the stats of one tower level from a row of string fields. Numbers are parsed with the
 * invariant culture, and an empty race-change cell leaves the race-change type at Error.
 * Initialize returns false when the type is Error or the level is zero or less; any other row
 * returns true.
 */
using System.Globalization;
using UnityEngine;

// 타워 한 단계의 능력치 (TowerList.xml 한 줄)
public class TowerStat
{
    public eTowerType   _Type;
    public int          _Level;
    public string       _NameE;
    public string       _NameK;
    public string       _PrefabName;
    public int          _MpCost;
    public float        _Range;
    public float        _Attack;
    public float        _AttackSpeed;           // 초당 공격 횟수

    // 종족 변경 : 바뀔 타입 (없으면 Error), 필요한 킬 수, MP
    public eTowerType   _RaceChangeType;
    public int          _RaceChangeKill;
    public int          _RaceChangeCost;

    public int          _WarpCount;

    // 사운드 (Resources 경로)
    public string       _AttackSound;
    public string       _UpgradeSound;
    public string       _SellSound;

    public bool Initialize(TowerListDataSetEntity Data)
    {
        CultureInfo Inv = CultureInfo.InvariantCulture;

        _Type           = (eTowerType)System.Enum.Parse(typeof(eTowerType), Data.cType);
        // Each number is parsed as a double and then truncated, so "2.0" gives 2 and "2.7" also
        // gives 2. A malformed or null string throws here rather than making Initialize return
        // false.
        _Level          = (int)double.Parse(Data.cLevel, Inv);
        _NameE          = Data.cNameE;
        _NameK          = Data.cNameK;
        _PrefabName     = Data.cPrefabName;
        _MpCost         = (int)double.Parse(Data.cMpCost, Inv);
        _Range          = (float)double.Parse(Data.cRange, Inv);
        _Attack         = (float)double.Parse(Data.cAttack, Inv);
        _AttackSpeed    = (float)double.Parse(Data.cAttackSpeed, Inv);

        // Error stands for no race change, so a row whose race-change cell is empty keeps this
        // value.
        _RaceChangeType = eTowerType.Error;
        if (!cUtility.IsEmptyXMLString(Data.cRaceChange))
        {
            _RaceChangeType = (eTowerType)System.Enum.Parse(typeof(eTowerType), Data.cRaceChange);
        }
        // The kill count and MP are parsed even when there is no race change, so these cells still
        // need a number.
        _RaceChangeKill = (int)double.Parse(Data.cRaceChangeKill, Inv);
        _RaceChangeCost = (int)double.Parse(Data.cRaceChangeMP, Inv);

        _WarpCount      = (int)double.Parse(Data.cWarpCount, Inv);

        _AttackSound    = Data.cAttackSound;
        _UpgradeSound   = Data.cUpgradeSound;
        _SellSound      = Data.cSellSound;

        // This check runs after every field is set, so a rejected row still leaves its parsed
        // values in the object.
        if (eTowerType.Error == _Type || 0 >= _Level)
        {
            cUtility.Error("TowerStat:Initialize - Wrong Type or Level! ", _NameE);
            return false;
        }
        return true;
    }
}
