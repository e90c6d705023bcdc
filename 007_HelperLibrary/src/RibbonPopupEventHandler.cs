namespace HelperLibrary
{
    /// <summary>
    /// Event delegate that carries only the sender and no event arguments.
    /// </summary>
    public delegate void RibbonPopupEventHandler(object sender);
}
