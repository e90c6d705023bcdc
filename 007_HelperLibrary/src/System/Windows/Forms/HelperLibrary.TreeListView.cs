/*
 * How tree items expand on double-click, with None last at value 3.
 */
namespace System.Windows.Forms
{
    [Serializable]
    public enum TreeListViewExpandMethod
    {
        IconDbleClick,
        EntireItemDbleClick,
        ItemOnlyDbleClick,
        None,
    }
}
