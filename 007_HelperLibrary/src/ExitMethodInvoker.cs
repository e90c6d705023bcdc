/*
 * Delegate that receives CancelEventArgs and returns a parameterless MethodInvoker delegate.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace HelperLibrary
{
    public delegate MethodInvoker ExitMethodInvoker(CancelEventArgs e);
}
