// Stand-in for the outside "APIs" Win32 wrapper library (System.Runtime.InteropServices.APIs),
// which can't be had here. Only the shell call that HelperLibrary makes: it opens the file with
// the system's default handler through Process.Start.
using System.Diagnostics;

namespace System.Runtime.InteropServices.APIs
{
    public enum ShowCommand
    {
        SW_HIDE = 0,
        SW_NORMAL = 1
    }

    public static class APIsShell
    {
        /// <summary>
        /// Returns a value above 32 on success, as the Win32 call does, and 0 when nothing opens.
        /// </summary>
        public static IntPtr ShellExecute(IntPtr hwnd, string lpOperation, string lpFile, string lpParameters, string lpDirectory, int nShowCmd)
        {
            try
            {
                var info = new ProcessStartInfo(lpFile, lpParameters ?? string.Empty)
                {
                    UseShellExecute = true,
                    Verb = lpOperation ?? string.Empty,
                    WorkingDirectory = lpDirectory ?? string.Empty,
                    WindowStyle = nShowCmd == (int)ShowCommand.SW_HIDE ? ProcessWindowStyle.Hidden : ProcessWindowStyle.Normal
                };
                Process.Start(info)?.Dispose();
                return new IntPtr(33);
            }
            catch (Exception ex) when (ex is ComponentModel.Win32Exception || ex is InvalidOperationException)
            {
                return IntPtr.Zero;
            }
        }
    }
}
