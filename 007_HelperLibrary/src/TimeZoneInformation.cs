/*
 * Unicode sequential layout of time zone data, with each zone name marshaled as a fixed
 * 32-character buffer and each bias in minutes next to its SystemTime transition date.
 */
using System.Runtime.InteropServices;

namespace HelperLibrary
{
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct TimeZoneInformation
    {
        public int bias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string standardName;
        public SystemTime standardDate;
        public int standardBias;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string daylightName;
        public SystemTime daylightDate;
        public int daylightBias;

    }
}
