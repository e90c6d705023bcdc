/*
 * Reads the elevation type of a process's access token. It opens the token for query, asks for
 * TokenElevationType into a four-byte unmanaged buffer, and reads that buffer back as the enum.
 * Win32 failures are thrown as Win32Exception with the system error code.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace HelperLibrary
{
    static public class ProcessPrivilege
    {
        public const UInt32 TOKEN_QUERY = 0x0008;

        [DllImport("kernel32.dll", SetLastError = true)]
        static extern bool CloseHandle(IntPtr hObject);

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/aa379295(VS.85).aspx
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool OpenProcessToken(
            IntPtr ProcessHandle,
            UInt32 DesiredAccess,
            out IntPtr TokenHandle
            );

        /// <summary>
        /// http://msdn.microsoft.com/en-us/library/aa446671(VS.85).aspx
        /// </summary>
        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool GetTokenInformation
            (
                IntPtr TokenHandle,
                TOKEN_INFORMATION_CLASS TokenInformationClass,
                IntPtr TokenInformation,
                UInt32 TokenInformationLength,
                out UInt32 ReturnLength
            );

        /// <summary>
        /// Get Elevation of process.
        /// </summary>
        /// <param name="handle"></param>
        /// <returns></returns>
        static public TOKEN_ELEVATION_TYPE GetProcessElevationType(IntPtr handle)
        {
            IntPtr tokenHandle;

            // Four bytes hold the value the call writes, and every path below frees this buffer,
            // including both throws.
            IntPtr retTokenElevationType = Marshal.AllocHGlobal(sizeof(int));

            if (!OpenProcessToken(handle, TOKEN_QUERY, out tokenHandle))
            {
                // The error code is saved before FreeHGlobal runs, so the exception reports the
                // OpenProcessToken failure.
                int openError = Marshal.GetLastWin32Error();
                Marshal.FreeHGlobal(retTokenElevationType);
                throw new Win32Exception(openError);
            }

            uint ReslutLength;

            bool infoOk = GetTokenInformation(tokenHandle, TOKEN_INFORMATION_CLASS.TokenElevationType, retTokenElevationType, 4, out ReslutLength);
            // The error is read before CloseHandle, which could otherwise replace the thread's
            // last error.
            int infoError = Marshal.GetLastWin32Error();
            CloseHandle(tokenHandle);
            if (!infoOk)
            {
                Marshal.FreeHGlobal(retTokenElevationType);
                throw new Win32Exception(infoError);
            }

            int iElevationType = Marshal.ReadInt32(retTokenElevationType);
            Marshal.FreeHGlobal(retTokenElevationType);
            return (TOKEN_ELEVATION_TYPE)iElevationType;
        }
    }
}
