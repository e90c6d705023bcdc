/*
 * Traversal directions valued 1 and 2, so a default 0 names neither.
 */
namespace HelperLibrary.TreeList
{
    public enum TraverseDirection
    {
        Forward = 1,
        Backward = 2
    }
}
