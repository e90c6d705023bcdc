/*
 * Maps a DataGridView row to an identifier of generic type T.
 */
namespace HelperLibrary
{
    using System.Windows.Forms;

    public interface IDataGridViewRowId<T>
    {
        T GetRowId(DataGridViewRow dgvRow);
    }
}
