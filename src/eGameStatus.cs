/*
 * Lists game status values in order, from WaitInit (0) to EndGame (5).
 */
using UnityEngine;

public enum eGameStatus
{
    WaitInit,
    WaitStart,
    WaitNext,
    RuningWave,
    WaveEnded,
    EndGame,
}
