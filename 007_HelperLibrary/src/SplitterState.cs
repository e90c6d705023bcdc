/*
 * Splitter states, including the transitional Expanding and Collapsing phases.
 */
namespace HelperLibrary
{
    public enum SplitterState
    {
        Collapsed,
        Expanding,
        Expanded,
        Collapsing,
    }
}
