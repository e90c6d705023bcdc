namespace System.Windows.Forms
{
    /// <summary>
    /// Handler signature taking the sender and tree list view event arguments.
    /// </summary>
    public delegate void TreeListViewEventHandler(object sender, TreeListViewEventArgs e);
}
