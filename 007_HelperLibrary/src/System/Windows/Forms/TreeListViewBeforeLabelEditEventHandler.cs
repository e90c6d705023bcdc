namespace System.Windows.Forms
{
    /// <summary>
    /// Handler signature taking the sender and before-label-edit event arguments.
    /// </summary>
    public delegate void TreeListViewBeforeLabelEditEventHandler(object sender, TreeListViewBeforeLabelEditEventArgs e);
}
