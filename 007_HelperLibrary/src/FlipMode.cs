/*
 * Image flip choices: None, Vertical or Horizontal, numbered 0 to 2.
 */
namespace HelperLibrary
{
    using System.Drawing.Imaging;

    public enum FlipMode
    {
        None,
        Vertical,
        Horizontal,
    }
}
