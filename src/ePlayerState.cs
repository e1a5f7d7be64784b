/*
 * Lists player states with explicit values 0 to 6, so the stored numbers stay fixed if the members
 * are reordered.
 */
using UnityEngine;

public enum ePlayerState
{
    Idle                    = 0,
    Moveing                 = 1,
    Placeing                = 2,
    PlaceMode               = 3,
    PlaceModePicked         = 4,
    Upgrade                 = 5,
    ActiveSkill             = 6,
}
