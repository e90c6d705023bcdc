/*
 * Shows a modal window for browsing a DataSet. Choosing a table fills the column list and binds
 * that table to the grid. Choosing a column moves it to the first display position. Pressing Enter
 * in the cell box highlights every cell containing the typed text. Each selection handler sets the
 * next combo's SelectedIndex, so one selection cascades through the later steps.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Globalization;

namespace HelperLibrary
{
  public class DataSetForm : System.Windows.Forms.Form
	{
    #region Methods
    public static void Show(DataSet ds)
    {
      try
      {
        DataSetForm dsf = new DataSetForm();
        dsf.DSet = ds;
        // Setting index 0 raises cbTable_SelectedIndexChanged, which fills the columns and binds
        // the grid before the dialog opens.
        if (dsf.cbTable.Items.Count > 0)
          dsf.cbTable.SelectedIndex=0;
        dsf.ShowDialog();
      }
      catch (Exception exp)
      {
        // Errors are shown in a message box instead of reaching the caller.
        AdvMessageBox.Show(exp);
      }
    }
    #endregion

    #region Properties

    private DataSet dSet = null;

    public DataSet DSet
    {
      get { return dSet; }
      set 
      { 
        dSet = value;
        cbTable.Items.Clear();
        if (dSet != null)
        {
          int index = -1;
          foreach (DataTable table in dSet.Tables)
          {
            index++;
            // Tag keeps the table's position in dSet.Tables. Because cbTable is sorted, its
            // display order can differ from that position.
            cbTable.Items.Add(new Item(table.TableName, index));
          }
        }
      }
    }
    #endregion

    #region Constructor
    public DataSetForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}
    #endregion

    #region Events
    private void cbTable_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      try
      {
        if (cbTable.SelectedIndex >= 0)
        {
           // The table is looked up by the stored Tag and not by SelectedIndex, since sorting
           // breaks the link between the two.
           DataTable table=DSet.Tables[(int) (cbTable.SelectedItem as Item).Tag ];
           cbColumn.Items.Clear();
           if (dSet !=null)
           {
             int index=-1;
             foreach(DataColumn column in table.Columns)
             {
               index++;
               cbColumn.Items.Add(new Item(column.ColumnName,index));
             }
           }
             // Bound first, so that selecting the column reorders this table's columns.
             dgvTable.DataSource=table;
             // Selecting the first column raises cbColumn_SelectedIndexChanged, which reorders the
             // grid columns.
             if (cbColumn.Items.Count > 0)
                cbColumn.SelectedIndex=0;
        }
        else
        {
          dgvTable.DataSource=null;
          cbColumn.Items.Clear();
        }
      }
      catch (Exception exp)
      {
        AdvMessageBox.Show(exp);
      }
    }

    private void cbColumn_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      try
      {
        if (cbColumn.SelectedIndex >= 0)
        {
          int index = (int) (cbColumn.SelectedItem as Item).Tag;
          // With three columns and index 2 chosen, column 2 gets display index 0, column 0 gets 1
          // and column 1 gets 2, so the other columns keep their relative order.
          int newIndex=1;
          foreach (DataGridViewColumn column in dgvTable.Columns)
          {
            if (column.Index == index)
              column.DisplayIndex = 0;
            else
              column.DisplayIndex = newIndex++;
          }
        }
        
      }
      catch (Exception exp)
      {
        AdvMessageBox.Show(exp);
      }
    }

    private void tbCell_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
    {
      try
      {
        if (e.KeyCode == Keys.Return)
        {
          if (dgvTable.DataSource!=null)
          {
            foreach(DataGridViewRow row in dgvTable.Rows)
            {
              foreach(DataGridViewCell cell in row.Cells)
              {
                // The match is a culture-aware, case-insensitive substring test. Empty text
                // matches every non-null cell, and null or DBNull cells are reset to the window
                // colour.
                if ((cell.Value!=null) && (!(cell.Value is DBNull)) && 
                  (cell.Value.ToString().ToLower(CultureInfo.CurrentCulture).Contains(tbCell.Text.ToLower(CultureInfo.CurrentCulture))))
                  cell.Style.BackColor=Color.Gold;
                else cell.Style.BackColor = SystemColors.Window;
              }
            }
          }
          // Selecting all the text lets the next search replace it by typing.
          tbCell.SelectAll();
        }
      }
      catch (Exception exp)
      {
        AdvMessageBox.Show(exp);
      }
    }
    #endregion
    #region Windows Form Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      if( disposing )
      {
        if( components != null )
          components.Dispose();
      }
      base.Dispose( disposing );
    }
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label label1;
    private AdvComboBox cbTable;
    private AdvComboBox cbColumn;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.TextBox tbCell;
    private AdvDataGridView dgvTable;

    #endregion

    private void InitializeComponent()
    {
      HelperLibrary.AdvDataGridView.CopyDataGridViewCellClass copyDataGridViewCellClass1 = new HelperLibrary.AdvDataGridView.CopyDataGridViewCellClass();
      this.label1 = new System.Windows.Forms.Label();
      this.label2 = new System.Windows.Forms.Label();
      this.label3 = new System.Windows.Forms.Label();
      this.tbCell = new System.Windows.Forms.TextBox();
      this.cbColumn = new HelperLibrary.AdvComboBox();
      this.cbTable = new HelperLibrary.AdvComboBox();
      this.dgvTable = new HelperLibrary.AdvDataGridView();
      ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).BeginInit();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.label1.AutoSize = true;
      this.label1.Location = new System.Drawing.Point(16, 20);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(33, 13);
      this.label1.TabIndex = 1;
      this.label1.Text = "Table";
      // 
      // label2
      // 
      this.label2.AutoSize = true;
      this.label2.Location = new System.Drawing.Point(193, 20);
      this.label2.Name = "label2";
      this.label2.Size = new System.Drawing.Size(42, 13);
      this.label2.TabIndex = 3;
      this.label2.Text = "Column";
      // 
      // label3
      // 
      this.label3.AutoSize = true;
      this.label3.Location = new System.Drawing.Point(373, 20);
      this.label3.Name = "label3";
      this.label3.Size = new System.Drawing.Size(24, 13);
      this.label3.TabIndex = 5;
      this.label3.Text = "Cell";
      // 
      // tbCell
      // 
      this.tbCell.Location = new System.Drawing.Point(404, 17);
      this.tbCell.Name = "tbCell";
      this.tbCell.Size = new System.Drawing.Size(171, 20);
      this.tbCell.TabIndex = 6;
      this.tbCell.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbCell_KeyDown);
      // 
      // cbColumn
      // 
      this.cbColumn.BorderItemColor = System.Drawing.SystemColors.Window;
      this.cbColumn.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbColumn.FormattingEnabled = true;
      this.cbColumn.Location = new System.Drawing.Point(237, 17);
      this.cbColumn.Name = "cbColumn";
      this.cbColumn.Size = new System.Drawing.Size(121, 21);
      this.cbColumn.Sorted = true;
      this.cbColumn.TabIndex = 4;
      this.cbColumn.SelectedIndexChanged += new System.EventHandler(this.cbColumn_SelectedIndexChanged);
      // 
      // cbTable
      // 
      this.cbTable.BorderItemColor = System.Drawing.SystemColors.Window;
      this.cbTable.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
      this.cbTable.FormattingEnabled = true;
      this.cbTable.Location = new System.Drawing.Point(55, 17);
      this.cbTable.Name = "cbTable";
      this.cbTable.Size = new System.Drawing.Size(121, 21);
      this.cbTable.Sorted = true;
      this.cbTable.TabIndex = 2;
      this.cbTable.SelectedIndexChanged += new System.EventHandler(this.cbTable_SelectedIndexChanged);
      // 
      // dgvTable
      // 
      this.dgvTable.AllowUserToOrderColumns = true;
      this.dgvTable.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.dgvTable.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
      this.dgvTable.ColumnIDCaption = null;
      this.dgvTable.CopyDataGridViewCell = copyDataGridViewCellClass1;
      this.dgvTable.Location = new System.Drawing.Point(13, 43);
      this.dgvTable.Name = "dgvTable";
      this.dgvTable.Size = new System.Drawing.Size(607, 391);
      this.dgvTable.TabIndex = 7;
      // 
      // DataSetForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(632, 446);
      this.Controls.Add(this.dgvTable);
      this.Controls.Add(this.tbCell);
      this.Controls.Add(this.label3);
      this.Controls.Add(this.cbColumn);
      this.Controls.Add(this.label2);
      this.Controls.Add(this.cbTable);
      this.Controls.Add(this.label1);
      this.Name = "DataSetForm";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "DataSetForm";
      ((System.ComponentModel.ISupportInitialize)(this.dgvTable)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
  }
}
