/*
 * Serializable checkbox modes: none, simple, or recursive.
 */
namespace System.Windows.Forms
{
    [Serializable]
    public enum CheckBoxesTypes
    {
        None,
        Simple,
        Recursive
    }
}
