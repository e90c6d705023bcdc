/*
 * Grid grouping keys numbered from 1, so a default 0 matches none.
 */
namespace HelperLibrary.GroupGridView
{
    public enum GroupingBy
    {
        Location = 1,
        Group,
        StatusLocation,
    }
}
