/*
 * Color scheme choices: Blue, Gray, or a Custom one.
 */
namespace HelperLibrary
{
    public enum ColorScheme
    {
        Blue,
        Gray,
        Custom,
    }
}
