using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using ExtendedGraphics = HelperLibrary.ExtendedGraphics;

namespace HelperLibrary
{
    /// <summary>
    /// Represents a tab control allowing better presentation and handling of disabled tabs.
    /// </summary>
    public class AdvTabControl : TabControl
    {
        #region Constructors

        /// <summary>
        /// Constructor for the AdvTabControl.
        /// </summary>
        public AdvTabControl()
        {
            // Owner drawing is required so OnDrawItem can grey out disabled tabs; setting another
            // mode stops that drawing.
            this.DrawMode = TabDrawMode.OwnerDrawFixed;
        }

        #endregion


        #region Getters & Setters

        /// <summary>
        /// Indicates whether the tab captions are drawn by the operating system or by the code that handles the DrawItem event.
        /// </summary>
        [System.ComponentModel.DefaultValue("OwnerDrawFixed")]
        public new TabDrawMode DrawMode 
        {
            get
            {
                return base.DrawMode;
            }
            set
            {
                base.DrawMode = value;
            }
        }

        #endregion


        #region Methods

        /// <summary>
        /// Inheritance for OnSelecting control event, cancels the selection of disabled tabs.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            // TabPage.Enabled hides nothing in the designer, so blocking disabled pages is done
            // here by cancelling the selection.
            if (!(e.TabPage.Enabled))
            {
                e.Cancel = true;
            }

            // The base call still raises Selecting, so handlers see e.Cancel already set for
            // disabled pages.
            base.OnSelecting(e);

            // Repaints so the selected and unselected gradients follow the new selection.
            this.Invalidate();
        }


        /// <summary>
        /// Draws each tab caption with a vertical gradient, lighter for the selected tab and darker
        /// for the others, and grey text on disabled tabs.
        /// </summary>
        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            TabPage page = this.TabPages[e.Index];
            StringFormat sf = new StringFormat();
            Brush text = null;
            Brush fill = null;
            // Set again inside try after forcing full alpha, because LinearGradientBrush blends
            // visibly with transparent colours.
            Color col = page.BackColor;

            try
            {
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                sf.Trimming = StringTrimming.None;
                sf.FormatFlags = StringFormatFlags.NoWrap;

                // Do not allow non-opaque colors
                col = Color.FromArgb(255, page.BackColor);

                if (page == this.SelectedTab)
                {
                    // The selected tab fades toward a lighter shade by 128, unselected ones toward
                    // a darker shade by 64, so the selected tab stands out.
                    fill = new LinearGradientBrush(e.Bounds, col, ExtendedGraphics.LighterColor(col, 128), LinearGradientMode.Vertical);
                }
                else
                {
                    fill = new LinearGradientBrush(e.Bounds, col, ExtendedGraphics.DarkerColor(col, 64), LinearGradientMode.Vertical);
                }

                e.Graphics.FillRectangle(fill, e.Bounds);

                if (!(page.Enabled))
                {
                    text = new SolidBrush(SystemColors.GrayText);
                }
                else
                {
                    // Disabled tabs get no focus rectangle, so they do not look selectable.
                    e.DrawFocusRectangle();
                    text = new SolidBrush(page.ForeColor);
                }

                e.Graphics.DrawString(page.Text, e.Font, text, e.Bounds, sf);
            }
            finally
            {
                // The brushes and format are GDI+ resources and are released even if drawing
                // throws.
                if (sf != null)
                sf.Dispose();

                if (text != null)
                    text.Dispose();
                
                if (fill != null)
                    fill.Dispose();
            }

            base.OnDrawItem(e);
        }


        #endregion
      }
}
