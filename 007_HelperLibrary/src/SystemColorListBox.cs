/*
 * Passes the SystemColors type to the ColorListBox base constructor.
 */
using System.Drawing;

namespace HelperLibrary
{
    public class SystemColorListBox : ColorListBox
    {
        public SystemColorListBox()
            : base(typeof(SystemColors))
        {
        }
    }
}
