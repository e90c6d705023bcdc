/*
 * Grid column whose cell template is AdvDataGridViewComboBoxCell, so its cells get Item-aware
 * behavior.
 */
namespace HelperLibrary
{
    public class AdvDataGridViewComboBoxColumn : System.Windows.Forms.DataGridViewComboBoxColumn
    {
        public AdvDataGridViewComboBoxColumn()
        {
            this.CellTemplate = new HelperLibrary.AdvDataGridViewComboBoxCell();
        }
    }
}
