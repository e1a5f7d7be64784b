using UnityEngine;



// The same event under its other name: a listener of either shape can be added.
public class EVREBEXEvent : EQEQEvent
{
}

public delegate void EVREBEXEventHandler( EVREBEXEvent e );
