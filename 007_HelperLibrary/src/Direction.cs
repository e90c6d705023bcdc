/*
 * Orientation stored as a uint: Horizontal is 0 and Vertical is 1.
 */
namespace HelperLibrary
{
    public enum Direction : uint
    {
        Horizontal = 0,
        Vertical = 1
    }
}
