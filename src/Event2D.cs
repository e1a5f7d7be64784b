using UnityEngine;



// The event that a 2D UI element sends to its listeners.
public class Event2D
{
}

/// <summary>
/// Event2D carries no data, so a handler knows its source only by where it was registered.
/// </summary>
public delegate void Event2DHandler( Event2D e );
