/*
 * Clockwise rotation angles whose values equal their degrees: 90, 180 and 270.
 */
namespace HelperLibrary
{
    public enum StandardRotateAngles
    {
        CW90 = 90,
        CW180 = 180,
        CW270 = 270
    }
}
