namespace HelperLibrary.TreeList
{
    /// <summary>
    /// Handler signature taking the sender and node event arguments.
    /// </summary>
    public delegate void NodeEventHandler(object sender, NodeEventArgs e);
}
