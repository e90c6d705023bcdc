/*
 * Parameter input kinds: plain, password, or browse for a file or folder.
 */
using System.ServiceProcess;

namespace HelperLibrary.ScheduleEngine
{
    public enum ScheduleActionParameterType
    {
        Normal,
        Password,
        BrowseForFile,
        BrowseForFolder
    }
}
