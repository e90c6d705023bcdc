/*
 * COM-visible, serializable event delegate that takes a sender and ErrorProviderEventArgs.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace HelperLibrary
{
    [ComVisible(true), Serializable()]
    public delegate void ErrorProviderHandler(object sender, ErrorProviderEventArgs e);
}
