/*
 * Lists popup kinds, with Error at -1 below the others, which start at 0.
 */
using UnityEngine;

public enum ePOPUP_TYPE
{
    Error                   = -1,
    Continue                = 0,
    RemoveContinue          = 1,
    SaveAndQuitRemind       = 2,
    WarpRemind              = 3,
}
