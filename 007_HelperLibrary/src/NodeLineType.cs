/*
 * Internal line kinds for tree nodes: none, straight, or with children.
 */
namespace HelperLibrary
{
    internal enum NodeLineType
    {
        None = 0,
        Straight = 1,
        WithChildren = 2
    }
}
