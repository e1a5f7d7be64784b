/*
 * Lists screen states; ScreenTransition.IsShown counts only Open and Expanded as shown.
 */
using UnityEngine;



public enum ScreenState
{
    Open,
    InTransition,
    Closed,
    Expanded,
    Collapsed, 
}
