/*
 * Adds keyboard mnemonics by putting an ampersand before one letter in the text of labels,
 * buttons, radio buttons and check boxes. A first recursive pass over the control tree records
 * letters that existing ampersands already claim, and collects controls with no ampersand, keyed
 * by their lower-cased text. A second pass gives each collected control the first letter of its
 * text that is not yet claimed. Both collections are created for each call, passed by reference
 * between the passes, and cleared afterwards.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Reflection;

namespace HelperLibrary.AdvControls
{
    public class ControlEx
    {
        protected const string strAmpersand = @"&";

        public static void StaticAdjustAmpersandToControlText(Control ctrl)
        {
            // This always runs the base ControlEx logic, so a subclass's overrides take no part
            // through this static entry.
            new ControlEx().AdjustAmpersandToControlText(ctrl);
        }

        public virtual void AdjustAmpersandToControlText(Control ctrl)
        {
            if (ctrl == null || ctrl.IsDisposed)
                return;

            ArrayList<char> usedChars = new ArrayList<char>();
            MapArrayList<String, Control> controlTexts = new MapArrayList<string, Control>();
            try
            {
                FillDictionaries(ctrl, ref usedChars, ref controlTexts);
                AdjustAmpersandToControlText(ref usedChars, ref controlTexts);
            }
            finally
            {
                controlTexts.Clear();
                controlTexts = null;
                usedChars.Clear();
                usedChars = null;
            }
        }

        protected virtual void AdjustAmpersandToControlText(ref ArrayList<char> usedChars, ref MapArrayList<String, Control> controlTexts)
        {
            if (usedChars == null || controlTexts == null)
                return;

            char ch;
            foreach (MapItem<String, Control> it in controlTexts)
                if (it.Key.IndexOf(strAmpersand) < 0)
                    for (int i = 0; i < it.Key.Length; i++)
                    {
                        ch = it.Key[i];
                        if (Char.IsLetter(ch) && usedChars.BinarySearch(ch) < 0)
                        {
                            // Example: with "Save" and then "Send" collected, "Save" becomes
                            // "&Save" and claims 's'. "Send" then skips 's' and becomes "S&end".
                            // Index i comes from the lower-cased key but is applied to the
                            // original Text. A control with no free letter keeps its text.
                            it.Value.Text = it.Value.Text.Insert(i, strAmpersand);
                            usedChars.BinaryAdd(ch);
                            break;
                        }
                    }
        }

        protected virtual bool IsControlSupported(Control ctrl)
        {
            if (ctrl != null && !ctrl.IsDisposed && ctrl.Text.Trim().Length > 0 &&
                (ctrl is Label || ctrl is Button || ctrl is RadioButton || ctrl is CheckBox))
                return true;
            return false;
        }

        protected virtual void FillDictionaries(Control ctrl, ref ArrayList<char> usedChars, ref MapArrayList<String, Control> controlTexts)
        {
            if (ctrl == null || ctrl.IsDisposed || usedChars == null || controlTexts == null)
                return;

            if (IsControlSupported(ctrl))
            {
                int iAmperIndex;
                char ch;
                string strCtrl = ctrl.Text.ToLower();
                iAmperIndex = strCtrl.IndexOf(strAmpersand);
                if (iAmperIndex < 0)
                    controlTexts.BinaryAdd(strCtrl, ctrl);
                // A text that contains an ampersand is never collected. If a letter follows the
                // ampersand, that letter is recorded as taken, so "&&" or a trailing "&" records
                // nothing.
                if (iAmperIndex >= 0 && iAmperIndex + 1 < strCtrl.Length)
                {
                    ch = strCtrl[iAmperIndex + 1];
                    if (Char.IsLetter(ch) && usedChars.BinarySearch(ch) < 0)
                        usedChars.BinaryAdd(ch);
                }
            }

            // Children are visited whether or not the parent itself is supported.
            foreach (Control c in ctrl.Controls)
                FillDictionaries(c, ref usedChars, ref controlTexts);
        }

        #region Snippets
        //Gets the real value of Visible since the property is overridden in ToolStrip to return the non actual non-overflow Visible state.
        public static bool GetRealVisibleValue(Control ctrl)
        {
            if (ctrl == null)
                return false;
            // Returns false for null. Otherwise it invokes the non-public Control.GetState method
            // with the argument shown and casts the result to bool.
            return (bool)typeof(Control).GetMethod("GetState", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(ctrl, new object[] { 2 });
        }
        #endregion
    }
}
