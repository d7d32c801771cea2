/*
 * Carries a level number to level event handlers; read-only outside.
 */
using System;

public class LevelReachedEventArgs : EventArgs
{
    public LevelReachedEventArgs(int number)
    {
        Number = number;
    }

    public int Number { get; private set; }
}
