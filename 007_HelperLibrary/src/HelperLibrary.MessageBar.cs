/*
 * Drawing styles, Mozilla through Lines, numbered 0 to 4 in order.
 */
namespace HelperLibrary
{
    public enum VisualStyles
    {
        Mozilla,
        XP,
        Win9x,
        DoubleDots,
        Lines
    }
}
