/*
 * Serializable drawing states, Normal through PressedSuspended, numbered 0 to 4.
 */
using System;

namespace HelperLibrary.TreeList
{
    [Serializable]
    public enum DrawMode
    {
        Normal,
        Disabled,
        Hot,
        Pressed,
        PressedSuspended
    }
}
