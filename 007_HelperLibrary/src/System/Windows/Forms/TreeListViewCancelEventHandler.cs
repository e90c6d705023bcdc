namespace System.Windows.Forms
{
    /// <summary>
    /// Handler signature taking the sender and cancelable tree list view arguments.
    /// </summary>
    public delegate void TreeListViewCancelEventHandler(object sender, TreeListViewCancelEventArgs e);
}
