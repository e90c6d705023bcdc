using System;
using System.Drawing;

namespace HelperLibrary.Keyboard
{
    #region class KeyboardKeyStyle

    /// <summary>
    /// Represents the Key style object
    /// </summary>
    public class KeyboardKeyStyle : ICloneable, IDisposable
    {
        #region private fields

        private System.Windows.Forms.Padding padding = System.Windows.Forms.Padding.Empty;
        private System.Drawing.Color backColor = Color.Empty;
        private System.Drawing.Color foreColor = Color.Empty;
        private System.Drawing.Color borderColor = Color.Empty;
        private System.Drawing.Font font;
        private System.Drawing.StringFormat stringFormat;
        private bool roundedRectangle;
        /// <summary>
        /// True by default, so a new style is drawn by the theme until a custom back color is set.
        /// </summary>
        private bool useVisualStyleBackColor = true;


        #endregion

        #region props

        /// <summary>
        /// Gets or sets a value indicating whether the key is drawn as a rounded rectangle.
        /// </summary>
        /// <value>If set to <c>true</c>, the key is drawn with rounded corners.</value>
        public bool RoundedRectangle
        {
            get { return roundedRectangle; }
            set { roundedRectangle = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to use default backcolor from visual styles.
        /// </summary>
        /// <value>If set to <c>true</c>, encapsulates the old default visual style color.</value>
        public bool UseVisualStyleBackColor
        {
            get { return useVisualStyleBackColor; }
            set { useVisualStyleBackColor = value; }
        }

        /// <summary>
        /// Gets or sets the string format.
        /// </summary>
        /// <value>The string format.</value>
        public StringFormat StringFormat
        {
            get { return stringFormat; }
            set { stringFormat = value; }
        }

        /// <summary>
        /// Gets or sets the color of the border.
        /// </summary>
        /// <value>The color of the border.</value>
        public System.Drawing.Color BorderColor
        {
            get { return borderColor; }
            set { borderColor = value; }
        }

        /// <summary>
        /// Gets or sets the padding.
        /// </summary>
        /// <value>The padding.</value>
        public System.Windows.Forms.Padding Padding
        {
            get { return padding; }
            set { padding = value; }
        }

        /// <summary>
        /// Gets or sets the backcolor.
        /// </summary>
        /// <value>The backcolor.</value>
        public System.Drawing.Color BackColor
        {
            get { return backColor; }
            set 
            {
                // Change again based on color changes
                if ( this.backColor.IsEmpty || this.backColor == System.Drawing.SystemColors.Control )
                {
                    if ( value != System.Drawing.SystemColors.Control )
                     this.UseVisualStyleBackColor = false;
                }

                // Going back to Control does not turn visual style drawing on again; that must be
                // set explicitly.
                this.backColor = value; 
            }
        }

        /// <summary>
        /// Gets or sets the forecolor.
        /// </summary>
        /// <value>The forecolor.</value>
        public System.Drawing.Color ForeColor
        {
            get { return foreColor; }
            set { foreColor = value; }
        }

        /// <summary>
        /// Gets or sets the font.
        /// </summary>
        /// <value>The font.</value>
        public System.Drawing.Font Font
        {
            get { return font; }
            set { font = value; }
        }

        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardKeyStyle"/> class.
        /// </summary>
        public KeyboardKeyStyle()
        {
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        /// <returns>A new object that is a copy of this instance.</returns>
        public object Clone()
        {
            // Fields are copied directly to skip the BackColor setter, which would otherwise reset
            // UseVisualStyleBackColor.
            KeyboardKeyStyle clone = new KeyboardKeyStyle();

            clone.backColor = this.BackColor;
            clone.useVisualStyleBackColor = this.UseVisualStyleBackColor;
            clone.foreColor = this.ForeColor;
            clone.borderColor = this.BorderColor;
            // The font is shared, not copied, so disposing either style never disposes it.
            clone.font = this.Font;
            clone.roundedRectangle = this.roundedRectangle;

            //create a new padding
            clone.padding = new System.Windows.Forms.Padding( this.Padding.Left, this.Padding.Top,
                this.Padding.Right, this.Padding.Bottom );
            
            // Create a new string format object
            if ( stringFormat != null )
                clone.stringFormat = (StringFormat)this.StringFormat.Clone();


            return clone;
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Only the StringFormat is owned and released; the font belongs to the caller.
            if ( this.stringFormat != null )
            {
                this.stringFormat.Dispose();
                this.stringFormat = null;
            }
        }

        #endregion
    }

    #endregion
}
