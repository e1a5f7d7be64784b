/*
 * Declares the ScaleAxis enum, whose only member is Horizontal.
 */
using UnityEngine;



public enum ScaleAxis
{
    Horizontal,
}
