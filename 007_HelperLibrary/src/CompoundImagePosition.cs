/*
 * Names the four corners where a compound image can be placed.
 */
namespace HelperLibrary
{
    public enum CompoundImagePosition
    {
        BottomRight,
        BottomLeft,
        TopLeft,
        TopRight
    }
}
