/*
 * Action run states; None is 0, followed by Stopped, Running and Idle.
 */
namespace HelperLibrary.ScheduleEngine
{
    using System.Windows.Forms;

    public enum ScheduleActionState
    {
        None = 0,
        Stopped,
        Running,
        Idle
    }
}
