using Microsoft.Win32;
using System.Windows.Forms;
using System.DirectoryServices.Protocols;
using System.ServiceProcess;

namespace HelperLibrary
{
    // <summary>
    // The type of message box to 
    // display for AdvMessageBox.
    // </summary>
    public enum AdvMessageBoxIcon
    {
        Info,
        Error,
        Warning,
        Question
    }
    /// <summary>
    /// Values are set explicitly at 0 and 1, so code that stores or casts these numbers stays
    /// stable.
    /// </summary>
    public enum ActivityMode
    {
        Idle = 0,
        Active = 1
    }

    /// <summary>
    /// The type of power event that was received by the application
    /// </summary>
    public enum AdvPowerModes
    {
        QuerySuspend = 0x00,
        QueryStandBy = 0x01,
        QuerySuspendFailed = 0x02,
        QueryStandByFailed = 0x03,
        Suspend = 0x04,
        StandBy = 0x05,
        ResumeCritical = 0x06,
        ResumeSuspend = 0x07,
        ResumeStandBy = 0x08,
        BatteryLow = 0x09,
        PowerStatusChange = 0x0A,
        OEMEvent = 0x0B,
        /// <summary>
        /// The values follow the Windows power broadcast codes and skip from 0x0B to 0x12.
        /// </summary>
        ResumeAutomatic = 0x12
    }

    /// <summary>
    /// Column data types for sorting; the numbers are the setting value type codes
    /// (GlobalLibrary.SettingValueTypes) that a column Tag's SettingValueTypeSys holds.
    /// ULONG and DECIMAL have no such code.
    /// </summary>
    public enum DataType
    {
        ULONG = -3,
        DECIMAL = -2,
        INTEGER = 3,
        LONG = 4,
        DOUBLE = 5,
        DATETIME = 6,
        TIMESTAMP = 7,
        DATE = 15,
        TIME = 16
    }
}
