/*
 * What triggered a tree list view change; Unknown is the last value, 4.
 */
namespace System.Windows.Forms
{
    [Serializable]
    public enum TreeListViewAction
    {
        ByKeyboard,
        ByMouse,
        Collapse,
        Expand,
        Unknown,
    }
}
