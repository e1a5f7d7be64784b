/*
 * Lists monster states with implicit values: Idle 0, Running 1, Deaded 2.
 */
using UnityEngine;

public enum eMonsterState
{
    Idle,
    Running,
    Deaded,
}
