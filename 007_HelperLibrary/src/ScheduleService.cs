/*
 * Service startup types, with Null as 0 before System, Automatic, Manual and Disabled, plus a
 * Started/Stopped state.
 */
using Microsoft.Win32;
using System.Drawing.Printing;
using System.ServiceProcess;

using HelperLibrary.ScheduleEngine;
using System.Windows.Forms;

namespace HelperLibrary
{
    public enum ServiceStartupType
    {
        Null,
        System,
        Automatic,
        Manual,
        Disabled
    }

    public enum State
    {
        Started,
        Stopped
    }
}
