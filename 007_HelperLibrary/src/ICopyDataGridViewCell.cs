/*
 * Contract for copying from one DataGridView cell into another.
 */
using System.Linq;
using System.Windows.Forms;

namespace HelperLibrary
{
    public interface ICopyDataGridViewCell
    {
        void Copy(DataGridViewCell from, DataGridViewCell to);
    }
}
