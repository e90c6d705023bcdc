/*
 * Which part of an item the bounds cover, from the entire item to the plus-minus sign.
 */
namespace System.Windows.Forms
{
    [Serializable]
    public enum TreeListViewItemBoundsPortion
    {
        Entire,
        Icon,
        Label,
        ItemOnly,
        PlusMinus
    }
}
