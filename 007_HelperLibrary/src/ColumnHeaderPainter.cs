using System.Drawing;
using System.Windows.Forms;

namespace HelperLibrary
{
    /// <summary>
    /// Painting helpers for grid column headers
    /// </summary>
    public static class ColumnHeaderPainter
    {
        /// <summary>
        /// Draws an up (ascending) or down (descending) triangle at the right of the header cell;
        /// nothing for None.
        /// </summary>
        public static void DrawSortArrow(Graphics g, SortOrder sortOrder, Rectangle bounds, Color color)
        {
            if (sortOrder == SortOrder.None)
                return;

            int size = 4;
            int x = bounds.Right - 6 - size;
            int y = bounds.Top + bounds.Height / 2;
            Point[] points = sortOrder == SortOrder.Ascending
                ? new[] { new Point(x - size, y + size / 2), new Point(x + size, y + size / 2), new Point(x, y - size / 2) }
                : new[] { new Point(x - size, y - size / 2), new Point(x + size, y - size / 2), new Point(x, y + size / 2) };
            using (Brush brush = new SolidBrush(color))
            {
                g.FillPolygon(brush, points);
            }
        }
    }
}
