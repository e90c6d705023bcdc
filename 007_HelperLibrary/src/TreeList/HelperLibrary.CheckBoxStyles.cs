/*
 * Serializable choice between checkbox and radio button appearance.
 */
using System;

namespace HelperLibrary.TreeList
{
    [Serializable]
    public enum CheckBoxStyles
    {
        CheckBox,
        RadioButton
    }
}
