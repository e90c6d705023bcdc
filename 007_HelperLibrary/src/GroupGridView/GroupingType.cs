/*
 * Grouping layouts numbered from 1, so a default 0 matches none.
 */
namespace HelperLibrary.GroupGridView
{
    public enum GroupingType
    {
        Header = 1,
        PerPage,
        SideBySide,
    }
}
