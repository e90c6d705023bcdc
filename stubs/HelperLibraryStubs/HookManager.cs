// Stand-in for UserActivityMonitor.HookManager, an outside library that raises mouse and keyboard
// events from system-wide Windows hooks. It can't be had here, so this one raises the same events
// from this application's own input, read through a WinForms message filter.
using System;
using System.Windows.Forms;

namespace UserActivityMonitor
{
    public static class HookManager
    {
        const int WM_KEYUP = 0x0101, WM_CHAR = 0x0102, WM_MOUSEMOVE = 0x0200, WM_LBUTTONUP = 0x0202,
            WM_RBUTTONUP = 0x0205, WM_MBUTTONUP = 0x0208, WM_MOUSEWHEEL = 0x020A;

        static readonly InputFilter filter = new InputFilter();
        static bool filterAdded;

        /// <summary>
        /// Kept for callers; only this application's own input can be seen here.
        /// </summary>
        public static bool HookAllApplications { get; set; }

        public static bool IsKeyboardHooked => keyPress != null || keyUp != null;

        public static bool IsMouseHooked => mouseClick != null || mouseMove != null || mouseWheel != null;

        static KeyPressEventHandler keyPress;
        static KeyEventHandler keyUp;
        static MouseEventHandler mouseClick, mouseMove, mouseWheel;

        public static event KeyPressEventHandler KeyPress { add { Hook(); keyPress += value; } remove { keyPress -= value; } }
        public static event KeyEventHandler KeyUp { add { Hook(); keyUp += value; } remove { keyUp -= value; } }
        public static event MouseEventHandler MouseClick { add { Hook(); mouseClick += value; } remove { mouseClick -= value; } }
        public static event MouseEventHandler MouseMove { add { Hook(); mouseMove += value; } remove { mouseMove -= value; } }
        public static event MouseEventHandler MouseWheel { add { Hook(); mouseWheel += value; } remove { mouseWheel -= value; } }

        static void Hook()
        {
            lock (filter)
            {
                if (filterAdded)
                    return;
                Application.AddMessageFilter(filter);
                filterAdded = true;
            }
        }

        /// <summary>
        /// Turns one input message into the matching event; returns false so the message goes on.
        /// </summary>
        internal static bool Raise(ref Message m)
        {
            long wParam = m.WParam.ToInt64();
            switch (m.Msg)
            {
                case WM_CHAR:
                    keyPress?.Invoke(null, new KeyPressEventArgs((char)wParam));
                    break;
                case WM_KEYUP:
                    keyUp?.Invoke(null, new KeyEventArgs((Keys)wParam | Control.ModifierKeys));
                    break;
                case WM_MOUSEMOVE:
                    mouseMove?.Invoke(null, new MouseEventArgs(Control.MouseButtons, 0, Cursor.Position.X, Cursor.Position.Y, 0));
                    break;
                case WM_LBUTTONUP:
                case WM_RBUTTONUP:
                case WM_MBUTTONUP:
                    MouseButtons button = m.Msg == WM_LBUTTONUP ? MouseButtons.Left : m.Msg == WM_RBUTTONUP ? MouseButtons.Right : MouseButtons.Middle;
                    mouseClick?.Invoke(null, new MouseEventArgs(button, 1, Cursor.Position.X, Cursor.Position.Y, 0));
                    break;
                case WM_MOUSEWHEEL:
                    mouseWheel?.Invoke(null, new MouseEventArgs(MouseButtons.None, 0, Cursor.Position.X, Cursor.Position.Y, (short)(wParam >> 16)));
                    break;
            }
            return false;
        }

        class InputFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m) => Raise(ref m);
        }
    }
}
