/*
 * Internal direction flags; All equals Upwards plus Downwards, which is 3.
 */
namespace System.Windows.Forms
{
    [Serializable]
    [Flags()]
    internal enum CheckDirection
    {
        None = 0,
        Upwards = 1,
        Downwards = 2,
        All = Upwards + Downwards
    }
}
