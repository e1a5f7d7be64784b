/*
 * Lists skill sequence steps from WaitInput (0) to Ended (3), with Error at -1.
 */
using UnityEngine;

public enum eSkillSequence
{
    Error       = -1,
    WaitInput   = 0,
    Casting     =1,
    Damaged     =2,
    Ended       =3,
}
