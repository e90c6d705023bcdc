/*
 * Checks visitor name input one character at a time, and turns on-screen keyboard key presses into
 * SendKeys input. Name checks accept letters, hyphens and apostrophes. GetKeyStrokes picks the
 * text a key should type from the keyboard's shift and caps-lock state, and SendKeyStrokes passes
 * that text to SendKeys.
 */
using System;
using System.Windows.Forms;

namespace HelperLibrary.Keyboard
{
    public class HelperMethods
    {
        #region Visitor functions

        /// <summary>
        /// char.IsLetter accepts any Unicode letter, so accented letters pass; spaces and digits
        /// fail.
        /// </summary>
        public static bool IsValidCharForNameField(char keyChar)
        {
            return char.IsLetter(keyChar) || keyChar.Equals('-') || keyChar.Equals('\'');
        }

        /// <summary>
        /// The loop stops at the first rejected character. An empty string has no character to
        /// fail, so it returns true.
        /// </summary>
        public static bool IsValidVisitorNameFieldValue(string name)
        {
            foreach (char item in name)
            {
                if (IsValidCharForNameField(item) == false)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion Visitor functions

        #region send keys
        public static string GetKeyStrokes(KeyboardControl keyboardControl, KeyboardKey keyboardKey)
        {
            string keyStrokes = string.Empty;

            // Shift or caps lock picks the upper pair, UpperValue before UpperText. If both are
            // empty while shifted, the result is empty; it does not fall back to Value or Text.
            if (keyboardControl.IsShiftPressed || keyboardControl.IsCapsLockPressed)
            {
                if (!String.IsNullOrEmpty(keyboardKey.UpperValue))
                    keyStrokes = keyboardKey.UpperValue;
                else if (!String.IsNullOrEmpty(keyboardKey.UpperText))
                    keyStrokes = keyboardKey.UpperText;
            }
            else if (!String.IsNullOrEmpty(keyboardKey.Value))
                keyStrokes = keyboardKey.Value;
            else if (!String.IsNullOrEmpty(keyboardKey.Text))
                keyStrokes = keyboardKey.Text;

            return keyStrokes;
        }

        public static void SendKeyStrokes(KeyboardControl keyboardControl, KeyboardKey keyboardKey)
        {
            string keyStrokes = GetKeyStrokes(keyboardControl, keyboardKey);

            // An empty result sends nothing, so keys with no values are ignored.
            if (!String.IsNullOrEmpty(keyStrokes))
                SendKeys.Send(keyStrokes);
        }
        #endregion
    }
}
