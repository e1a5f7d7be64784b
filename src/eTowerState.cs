/*
 * Lists two tower states: Idle (0), which is the default, and Attack (1).
 */
using UnityEngine;

public enum eTowerState
{
    Idle    = 0,
    Attack  = 1,
}
