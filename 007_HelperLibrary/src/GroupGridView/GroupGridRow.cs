/*
 * Makes a grid row that can also serve as a group header. When IsGroupRow is set, Paint draws a
 * colored band across the visible columns and writes groupName on it, and PaintCells skips the
 * cells so nothing covers the band. Ordinary rows paint as usual. Every row, group or not, gets a
 * minimum height from Font. Group rows must belong to a GroupGridView, because Paint casts the
 * owning grid to that type and the cast throws otherwise.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HelperLibrary.GroupGridView
{
    public class GroupGridRow : DataGridViewRow
    {
        //-------------------------------------------------------------
        // FIELDS
        //-------------------------------------------------------------
        private bool isGroupRow;

        /// <summary>
        /// Label drawn on the group band; the parameterless constructor leaves it null.
        /// </summary>
        private string groupName;

        /// <summary>
        /// A null value means the row inherits its font through the fallback chain in the Font
        /// getter.
        /// </summary>
        private Font font;

        //-------------------------------------------------------------
        // PROP
        //-------------------------------------------------------------
        public string GroupName
        {
            get { return groupName; }
            set { groupName = value; }
        }

        public Boolean IsGroupRow
        {
            get { return isGroupRow; }
            set { isGroupRow = value; }
        }

        public Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        public Color BackColor
        {
            get { return backColor; }
            set { backColor = value; }
        }

        public Font Font
        {
            get
            {
                // An explicit font wins, then the owning grid's font, then the system default. A
                // row not yet added to a grid still returns a usable font.
                if ( font != null )
                    return font;

                if ( ( this.DataGridView != null ) )
                {
                    return this.DataGridView.Font;
                }

                return SystemFonts.DefaultFont;
            }
            set { font = value; }
        }

        //-------------------------------------------------------------
        // Members
        //-------------------------------------------------------------
        private Color foreColor = Color.Black;

        /// <summary>
        /// Default fill of the group band; foreColor (black) is the label color.
        /// </summary>
        private Color backColor = Color.Blue;

        //-----------------------------------------------------------------
        // Constructor
        //-----------------------------------------------------------------
        public GroupGridRow()
            : this( null, false )
        {
        }

        public GroupGridRow( string groupName )
            : this( groupName, false )
        {
        }

        /// <summary>
        /// The other constructors chain here with defaults, so a plain row starts with no group
        /// name and IsGroupRow false.
        /// </summary>
        public GroupGridRow( string groupName, Boolean isGroupRow )
        {
            this.groupName = groupName;
            this.isGroupRow = isGroupRow;
        }


        //-----------------------------------------------------------------
        // Methods
        //-----------------------------------------------------------------
        public override int GetPreferredHeight( int rowIndex,
            DataGridViewAutoSizeRowMode autoSizeRowMode, bool fixedWidth )
        {
            int height = base.GetPreferredHeight( rowIndex, autoSizeRowMode, fixedWidth );

            // Enforces a minimum of 1.3 font heights, truncated. For example, with Font.Height 13
            // the minimum is 16.9, truncated to 16. A base height of 22 stays 22, while 14 is
            // raised to 16.
            if ( height < (int)( Font.Height * 1.3 ) )
            {
                height = (int)( Font.Height * 1.3 );
            }

            return height;
        }

        /// <summary>
        /// Paint the group rows
        /// </summary>
        protected override void Paint( Graphics graphics, Rectangle clipBounds, Rectangle rowBounds,
            int rowIndex, DataGridViewElementStates rowState, bool isFirstDisplayedRow,
                                       bool isLastVisibleRow )
        {
            if ( isGroupRow )
            {
                GroupGridView groupGridView = (GroupGridView)this.DataGridView;
                // The band starts after the row headers when they are shown, so it lines up with
                // the first column.
                int leftMargin = ( groupGridView.RowHeadersVisible ) ? groupGridView.RowHeadersWidth : 0;

                Brush backBrush = new SolidBrush( backColor );
                Brush gridBrush = new SolidBrush( Color.White );

                try
                {
                    // Sums only visible column widths, so the band ends at the last visible column
                    // instead of the row's full width.
                    int visibleColumnsWidth =
                        groupGridView.Columns.GetColumnsWidth( DataGridViewElementStates.Visible );

                    // Leave the default for the first time, the grid not scroll, does not draw anything
                    groupGridView.GetRowDisplayRectangle( Index, true );

                    // Draw the upper line
                    graphics.FillRectangle( backBrush,
                       rowBounds.Left + leftMargin - groupGridView.HorizontalScrollingOffset, rowBounds.Top,
                       visibleColumnsWidth, rowBounds.Height - 1 );

                    // Draw the contents
                    float top;

                    if ( rowBounds.Height >= Font.Height )
                    {
                        // Places the label a third of the spare height below the top. For example,
                        // a 24-pixel row with a 15-pixel font gives 9/3 = 3, so the text starts 3
                        // pixels down. Rows shorter than the font fall to the else branch, which
                        // uses the top edge.
                        top = rowBounds.Top + ( Math.Abs( rowBounds.Height - Font.Height ) / 3f );
                    }
                    else
                    {
                        top = rowBounds.Top;
                    }
                    using ( SolidBrush brush = new SolidBrush( foreColor ) )
                    {
                        // The x position subtracts HorizontalScrollingOffset, so the label scrolls
                        // sideways together with the band and the columns.
                        graphics.DrawString( groupName, Font, brush,
                            leftMargin - groupGridView.HorizontalScrollingOffset, top );
                    }

                    // Draw the bottom line
                    graphics.FillRectangle( gridBrush, rowBounds.Left + leftMargin -
                        groupGridView.HorizontalScrollingOffset, rowBounds.Bottom - 2,
                        visibleColumnsWidth - 1, 2 );

                    // Vertical line between end char and group line
                    if ( groupGridView.CellBorderStyle == DataGridViewCellBorderStyle.SingleVertical ||
                     groupGridView.CellBorderStyle == DataGridViewCellBorderStyle.Single )
                    {
                        // Closes the band with a one-pixel line at its right edge, drawn only when
                        // the grid shows vertical cell borders.
                        graphics.FillRectangle( gridBrush,
                            rowBounds.Left + leftMargin - groupGridView.HorizontalScrollingOffset +
                            visibleColumnsWidth - 1, rowBounds.Top, 1,
                            rowBounds.Height );
                    }
                }
                finally
                {
                    // The finally block disposes both brushes even if a drawing call throws.
                    backBrush.Dispose();
                    gridBrush.Dispose();
                }
            }

            // Runs for both kinds of row. For group rows, the PaintCells override below suppresses
            // the cells, so the band drawn above stays visible.
            base.Paint( graphics, clipBounds, rowBounds, rowIndex, rowState, isFirstDisplayedRow,
                        isLastVisibleRow );
        }

        protected override void PaintCells( Graphics graphics, Rectangle clipBounds,
            Rectangle rowBounds, int rowIndex, DataGridViewElementStates rowState, 
            bool isFirstDisplayedRow, bool isLastVisibleRow, DataGridViewPaintParts paintParts )
        {
            // Group rows paint no cells at all; only ordinary rows reach the base cell painting.
            if ( !isGroupRow )
            {
                base.PaintCells( graphics, clipBounds, rowBounds, rowIndex, rowState,
                    isFirstDisplayedRow, isLastVisibleRow, paintParts );
            }
        }
    }
}
