/*
 * Checkbox modes: none, two-state, three-state, or three-state recursive.
 */
using System;

namespace HelperLibrary.TreeList
{
    [Serializable]
    public enum CheckBoxTypes
    {
        None,
        TwoStates,
        ThreeStates,
        ThreeStatesRecursive,
    }
}
