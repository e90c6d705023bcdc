/*
 * Holds Win32 declarations for platform calls. GetLastInputInfo fills a LASTINPUTINFO that the
 * caller passes by reference, and TOKEN_INFORMATION_CLASS and SystemTime follow the Win32 layouts
 * they are named after.
 */
using System;
using System.Runtime.InteropServices;

namespace HelperLibrary
{
    /// <summary>
    /// user32.dll declarations
    /// </summary>
    public static class User32
    {
        [StructLayout(LayoutKind.Sequential)]
        public struct LASTINPUTINFO
        {
            /// <summary>
            /// Set this to the struct's size before calling GetLastInputInfo, as Win32 requires (8
            /// bytes, two uints).
            /// </summary>
            public uint cbSize;
            /// <summary>
            /// Filled by the call with the system tick count, in milliseconds, of the last input
            /// event.
            /// </summary>
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        public static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);
    }

    /// <summary>
    /// Win32 TOKEN_INFORMATION_CLASS values passed to GetTokenInformation
    /// </summary>
    public enum TOKEN_INFORMATION_CLASS
    {
        TokenElevationType = 18
    }

    /// <summary>
    /// Win32 SYSTEMTIME layout
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct SystemTime
    {
        /// <summary>
        /// The fields must stay in this order, eight ushorts in sequence (16 bytes), to match
        /// SYSTEMTIME.
        /// </summary>
        public ushort year;
        public ushort month;
        public ushort dayOfWeek;
        public ushort day;
        public ushort hour;
        public ushort minute;
        public ushort second;
        public ushort milliseconds;
    }
}
