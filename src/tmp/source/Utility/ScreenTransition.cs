using UnityEngine;



public enum ScreenTransitionType
{
    None = -1,

    Open,
    Close,
    Collapse,
    Expand,
}
