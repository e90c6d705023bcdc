/*
 * Each member is the previous one plus one, giving Default 0 through Auto 3.
 */
namespace HelperLibrary
{
    public enum PrintPageOrientation
    {
        Default = 0,
        Portrait = PrintPageOrientation.Default + 1,
        Landscape = PrintPageOrientation.Portrait + 1,
        Auto = PrintPageOrientation.Landscape + 1
    }
}
