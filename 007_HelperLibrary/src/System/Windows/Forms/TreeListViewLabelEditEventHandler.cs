namespace System.Windows.Forms
{
    /// <summary>
    /// Handler signature taking the sender and label edit event arguments.
    /// </summary>
    public delegate void TreeListViewLabelEditEventHandler(object sender, TreeListViewLabelEditEventArgs e);
}
