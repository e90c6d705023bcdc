using System.Runtime.InteropServices;
using HelperLibrary;

namespace JalvoBex
{
    /// <summary>
    /// kernel32.dll declarations
    /// </summary>
    internal static class Kernel32
    {
        /// <summary>
        /// Returns 0 (unknown), 1 (standard time) or 2 (daylight time).
        /// </summary>
        [DllImport("kernel32.dll", SetLastError = true)]
        public static extern int GetTimeZoneInformation(ref TimeZoneInformation lpTimeZoneInformation);
    }
}
