/*
 * Lists tutorial modes, with None at 0 so that it is the default value.
 */
using UnityEngine;

public enum eTUTORIAL_MODE
{
    None = 0,
    ShowFonts = 1,
    ShowImages = 2,
}
