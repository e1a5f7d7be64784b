/// <summary>
/// Lists seven skill types with implicit values, from Insite 0 to Shuffle 6.
/// </summary>
public enum eSkillType
{
    Insite,
    Might,
    Haste,
    HolyFreeze,
    Meteor,
    IceStone,
    Shuffle,
}
