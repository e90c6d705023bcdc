/*
 * Bit flags for the input to capture; OR them together, e.g. MouseActions|KeyboardActions = 3.
 */
using System;
using System.Windows.Forms;

namespace HelperLibrary
{
    [Flags]
    public enum CaptureMode
    {
        None = 0,
        MouseActions = 1,
        KeyboardActions = 2,
        MouseMoveLite = 4,
        LastInputLite = 8,
    }
}
