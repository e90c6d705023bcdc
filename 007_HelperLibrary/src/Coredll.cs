/*
 * Declares native window functions from coredll through P/Invoke: getting the focused window
 * handle, reading and writing a window's long values, and calling a window procedure through a
 * pointer.
 */
using System;
using System.Runtime.InteropServices;


namespace HelperLibrary
{
    public class Coredll
    {
        [DllImport("coredll")]
        extern static public IntPtr GetFocus();

        [DllImport("coredll", EntryPoint = "GetWindowLong")]
        public static extern int GetWindowLong(IntPtr hWnd, int nItem);

        [DllImport("coredll", EntryPoint = "SetWindowLong")]
        public static extern void SetWindowLong(IntPtr hWnd, int GetWindowLongParam, int nValue);

        [DllImport("coredll", EntryPoint = "CallWindowProc")]
        public static extern IntPtr CallWindowProc(IntPtr pfn, IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);
    }
}
