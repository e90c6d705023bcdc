namespace HelperLibrary
{
    /// <summary>
    /// Parameterless delegate whose only output is a bool result.
    /// </summary>
    public delegate bool FilePolicyInvoker();
}
