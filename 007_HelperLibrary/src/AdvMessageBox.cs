using System;
using System.Windows.Forms;

namespace HelperLibrary
{
    /// <summary>
    /// Exception text and message boxes
    /// </summary>
    public static class AdvMessageBox
    {
        /// <summary>
        /// The exception with its properties and every inner exception, as text
        /// </summary>
        public static string PrintExceptionRec(this Exception ex)
        {
            return ex.ToStringRecursive();
        }

        public static DialogResult Show(Exception ex)
        {
            return MessageBox.Show(PrintExceptionRec(ex), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
