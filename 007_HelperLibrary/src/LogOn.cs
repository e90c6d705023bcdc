using Microsoft.Win32;
using System.Drawing.Printing;
using System.ServiceProcess;

using HelperLibrary.ScheduleEngine;
using System.Windows.Forms;

namespace HelperLibrary
{
}
