/*
 * Serializable causes of a tree action with explicit values 0 to 4, where Unknown is 0.
 */
using System;

namespace HelperLibrary.TreeList
{
    [Serializable()]
    public enum TreeListViewAction
    {
        Unknown = 0,
        ByKeyboard = 1,
        ByMouse = 2,
        CheckChildren = 3,
        ChainStarter = 4
    }
}
