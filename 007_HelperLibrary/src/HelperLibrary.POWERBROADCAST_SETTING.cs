/*
 * Sequential layout packed to 4 bytes: a setting Guid, the data length, then the first data byte.
 */
using System;
using System.Runtime.InteropServices;

namespace HelperLibrary
{
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct POWERBROADCAST_SETTING
    {
        public Guid PowerSetting;

        public uint DataLength;

        public byte Data;
    }
}
