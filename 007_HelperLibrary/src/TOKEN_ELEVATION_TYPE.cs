/*
 * Token elevation kinds numbered 1 to 3: Default 1, Full 2, Limited 3.
 */
namespace HelperLibrary
{
    public enum TOKEN_ELEVATION_TYPE
    {
        TokenElevationTypeDefault = 1,
        TokenElevationTypeFull,
        TokenElevationTypeLimited
    }
}
