using UnityEngine;



// The event that a 2D UI element sends to its listeners.
public class EQEQEvent
{
}
