/*
 * Two timer states; Stopped is the default 0 value.
 */
namespace HelperLibrary
{
    public enum ThreadTimerState
    {
        Stopped,
        Running
    }
}
