using System;
using System.Collections.Generic;
using System.Drawing;

namespace HelperLibrary.Keyboard
{
    #region class KeyboardKey

    /// <summary>
    /// Represents the single key for the keyboard control
    /// </summary>
    public class KeyboardKey : IDisposable
    {
        #region private fields

        /// <summary>
        /// Gradient darkening for the idle key; pressed and hot keys use the stronger colorFactor.
        /// </summary>
        private const byte defaultColorFactor = 5;
        private const byte colorFactor = 10;
        /// <summary>
        /// LED gradients darken by a much larger step so the small light reads as a rounded dot.
        /// </summary>
        private const byte ledColorFactor = 100;
        /// <summary>
        /// Corner radius for rounded keys, used both for the fill and for the border.
        /// </summary>
        private const int radius = 2;
        private const float defaultAngle = 90.0f;
        private string text;
        private string value;
        private string upperText;
        private string upperValue;
        private bool enabled = true;
        private object tag;
        private float widthRatio = 1.0f;
        private bool isEmpty;


        #endregion

        #region public fields
        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        public bool IsEmpty
        {
            get { return isEmpty; }
            set { isEmpty = value; }
        }


        /// <summary>
        /// Gets or sets the width ratio.
        /// </summary>
        /// <value>The width ratio.</value>
        public float WidthRatio
        {
            get { return widthRatio; }
            set 
            {
                // Zero or negative ratios would give keys no width or a reversed rectangle, so
                // they fall back to 1.
                if ( value <= 0 )
                    value = 1;

                widthRatio = value; 
            }
        }

        #endregion

        #region props

        /// <summary>
        /// Gets or sets the type of the key.
        /// </summary>
        /// <value>The type of the key.</value>
        public KeyboardControl.AdvancedKeyType KeyType
        {
            get { return keyType; }
            set { keyType = value; }
        }

        private KeyboardControl.AdvancedKeyType  keyType;

        /// <summary>
        /// Gets or sets the key style.
        /// </summary>
        /// <value>The key style.</value>
        public KeyboardKeyStyle KeyStyle
        {
            get { return keyStyle; }
            set { keyStyle = value; }
        }

        private KeyboardKeyStyle keyStyle;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="KeyboardKey"/> is enabled.
        /// </summary>
        /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
        public bool Enabled
        {
            get { return enabled; }
            set { enabled = value; }
        }

        /// <summary>
        /// Gets or sets the keyboard character value.
        /// </summary>
        /// <value>The keyboard character value.</value>
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        /// <summary>
        /// Gets or sets the upper text.
        /// </summary>
        /// <value>The upper text.</value>
        public string UpperText
        {
            get { return upperText; }
            set { upperText = value; }
        }

        /// <summary>
        /// Gets or sets the character value appended to the TextBox.
        /// </summary>
        /// <value>The keyboard character value.</value>
        public string Value
        {
            get { return value; }
            set { this.value = value; }
        }

        /// <summary>
        /// Gets or sets the upper value.
        /// </summary>
        /// <value>The upper value.</value>
        public string UpperValue
        {
            get { return upperValue; }
            set { upperValue = value; }
        }

        /// <summary>
        /// Gets or sets the keyboard key tag.
        /// </summary>
        /// <value>The tag.</value>
        public object Tag
        {
            get { return tag; }
            set { tag = value; }
        }


        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardKey"/> class.
        /// </summary>
        public KeyboardKey()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardKey"/> class.
        /// </summary>
        /// <param name="isEmpty">if set to <c>true</c> [is empty].</param>
        public KeyboardKey(bool isEmpty)
        {
            this.IsEmpty = isEmpty;
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardKey"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="value">The value.</param>
        /// <param name="upperText">The upper text.</param>
        /// <param name="upperValue">The upper value.</param>
        /// <param name="keyType">Type of the key.</param>
        public KeyboardKey( string text, string value, string upperText, 
            string upperValue, KeyboardControl.AdvancedKeyType keyType )
        {
            this.Text = text;
            this.Value = value;
            this.UpperText = upperText;
            this.UpperValue = upperValue;
            this.KeyType = keyType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardKey"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="value">The value.</param>
        /// <param name="upperText">The upper text.</param>
        /// <param name="upperValue">The upper value.</param>
        public KeyboardKey( string text, string value, string upperText, string upperValue )
            : this( text, value, upperText, upperValue,
             KeyboardControl.AdvancedKeyType.Normal )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardKey"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="value">The value.</param>
        /// <param name="keyType">Type of the key.</param>
        public KeyboardKey( string text, string value, KeyboardControl.AdvancedKeyType keyType )
            : this( text, value, text, value, keyType )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardKey"/> class.
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="value">The value.</param>
        public KeyboardKey( string text, string value )
            : this( text, value, text, value )
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="KeyboardKey"/> class.
        /// </summary>
        /// <param name="textValue">The text value.</param>
        public KeyboardKey( string textValue )
            : this( textValue, textValue )
        {
        }

        #endregion

        #region public methods

        /// <summary>
        /// Gets the drawing region.
        /// </summary>
        /// <param name="keyboard">The keyboard.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <returns>RectangleF.</returns>
        public RectangleF GetDrawingRegion( KeyboardControl keyboard, RectangleF rectangle )
        {
            // A key's own style wins; otherwise the keyboard default applies, and with neither the
            // rectangle is used as is.
            KeyboardKeyStyle usedStyle = this.KeyStyle ?? keyboard.DefaultKeyStyle;

            if ( usedStyle == null )
                return rectangle;

		    // Calculate border offset
		    int borderOffset;
            // Visual style buttons draw their own edge, so the one-pixel border inset is only
            // reserved when a plain border is drawn.
            if (System.Windows.Forms.Application.RenderWithVisualStyles && usedStyle.UseVisualStyleBackColor )
                borderOffset = 0;
            else
                borderOffset = 1;

		    // Example: a 40x30 rectangle with padding 2 on every side and borderOffset 1 gives a
		    // 34x24 region starting 3 pixels in.
		    return new RectangleF( 
			    rectangle.X + usedStyle.Padding.Left + borderOffset, 
			    rectangle.Y + usedStyle.Padding.Top + borderOffset,
                rectangle.Width - usedStyle.Padding.Left - usedStyle.Padding.Right - borderOffset - borderOffset, 
			    rectangle.Height - usedStyle.Padding.Top - usedStyle.Padding.Bottom - borderOffset - borderOffset );
	    }

        /// <summary>
        /// Paints the specified keyboard.
        /// </summary>
        /// <param name="keyboard">The keyboard.</param>
        /// <param name="g">The g.</param>
        /// <param name="rectangle">The rectangle.</param>
        public virtual void Paint( KeyboardControl keyboard, Graphics g,
            RectangleF rectangle, KeyboardControl.ButtonState btnState )
        {
            // A zero or negative size would make the gradient brushes below throw, so painting
            // stops early.
            if ( keyboard == null || keyboard.IsDisposed || g == null
                || rectangle == Rectangle.Empty || rectangle.Width <= 0 || rectangle.Height <= 0 )
                return;

            KeyboardKeyStyle usedStyle = null;
            RectangleF rectangleRectBorder;
            string strText;
            bool? ledType = null;
            var ledColor = Color.Empty;

            // if not visible or empty - draw the background and return
            if ( this.IsEmpty )
            {
                // Empty keys are gaps in the layout: only the keyboard background is filled, and
                // no style is needed.
                using ( Brush brush = new SolidBrush( keyboard.BackColor ) )
                {
                    g.FillRectangle( brush, rectangle );
                }

                return;
            }
            usedStyle = this.KeyStyle ?? keyboard.DefaultKeyStyle;

            // if style is not set - return
            if ( usedStyle == null )
                return;

            // The style is cloned so the fallbacks and state colors below never change the shared
            // style; the clone is disposed in finally.
            try
            {
                // clone the style object
                usedStyle = (KeyboardKeyStyle)usedStyle.Clone();

                // Assure that font is set
                if ( usedStyle.Font == null )
                    usedStyle.Font = keyboard.Font;

                // Assure that forecolor isn't empty
                if ( usedStyle.ForeColor.IsEmpty )
                    usedStyle.ForeColor = keyboard.ForeColor;

                // Assure that backcolor isn't empty
                if ( usedStyle.BackColor.IsEmpty )
                    usedStyle.BackColor = keyboard.BackColor;

                // Calculate drawing region
                rectangleRectBorder = GetDrawingRegion( keyboard, rectangle );

                // If drawing region is not in client, or if it doesn't exist, return
                if ( rectangleRectBorder.IsEmpty || rectangleRectBorder.Width <= 0 || rectangleRectBorder.Height <= 0 )
                    return;

                // State colors are set after the fallbacks so they override the style's own border
                // and text colors.
                if ( btnState == KeyboardControl.ButtonState.Disabled )
                {
                    usedStyle.BorderColor = Color.LightGray;
                    usedStyle.ForeColor = Color.Gray;
                }
                else if ( btnState == KeyboardControl.ButtonState.Pressed )
                {
                    usedStyle.BorderColor = SystemColors.Highlight;
                }
                else if ( btnState == KeyboardControl.ButtonState.Hot )
                {
                    usedStyle.BorderColor = SystemColors.Highlight;
                }

                // Determine the LED type  
                switch ( this.KeyType )
                {
                    // Only modifier keys get an LED; for other key types ledType stays null and
                    // PaintLed draws nothing.
                    case KeyboardControl.AdvancedKeyType.Shift:
                        ledType = keyboard.IsShiftPressed;
                        break;
                    case KeyboardControl.AdvancedKeyType.Alt:
                        ledType = keyboard.IsAltPressed;
                        break;
                    case KeyboardControl.AdvancedKeyType.Control:
                        ledType = keyboard.IsControlPressed;
                        break;
                    case KeyboardControl.AdvancedKeyType.CapsLock:
                        ledType = keyboard.IsCapsLockPressed;
                        break;
                }

                // Determine the led color
                if ( ledType.HasValue == true )
                    ledColor = ledType.GetValueOrDefault() ? keyboard.LedOnColor 
                        : keyboard.LedOffColor;

                // Draw key
                PaintBackground( g, usedStyle, rectangleRectBorder, btnState );

                // Draw LED if necessary
                var oldSmoothingMode = g.SmoothingMode;

                // Antialiasing is turned on only around the LED ellipse and restored before the
                // text is drawn.
                if ( ledType.HasValue == true )
                {
                    g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                }

                PaintLed( g, ledType, ledColor, rectangleRectBorder );

                // Set the smoothing mode
                g.SmoothingMode = oldSmoothingMode;

                // Determine the text 
                strText = keyboard.IsShiftPressed || keyboard.IsCapsLockPressed ? UpperText : Text;

                // Draw the text
                PaintText( g, strText, usedStyle, rectangleRectBorder );
            }
            finally
            {
                if ( usedStyle != null )
                {
                    // Disposing the clone frees only its own StringFormat copy; the font is shared
                    // with the original style and stays alive.
                    usedStyle.Dispose();
                    usedStyle = null;
                }
            }
        }

        /// <summary>
        /// Paints the background.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="style">The style.</param>
        /// <param name="recBackground">The rec background.</param>
        /// <param name="btnState">The button state.</param>
        public virtual void PaintBackground( Graphics g, KeyboardKeyStyle style,
            RectangleF recBackground, KeyboardControl.ButtonState btnState )
        {
            if ( g == null || style == null || recBackground.IsEmpty )
                return;

            // A 90 degree gradient runs top to bottom; pressed keys flip it to -90 so the key
            // looks pushed in.
            float angle = 90.0f;
            Color clrGradient = ExtendedGraphics.DarkerColor( style.BackColor, defaultColorFactor );
            
            // Update button state
            if ( btnState == KeyboardControl.ButtonState.Pressed )
            {
                angle = -angle;
                clrGradient = ExtendedGraphics.DarkerColor( style.BackColor, colorFactor );
            }
            else if ( btnState == KeyboardControl.ButtonState.Hot )
            {
                clrGradient = ExtendedGraphics.LighterColor( style.BackColor, colorFactor );
            }

            // Use visual styles
            if (System.Windows.Forms.Application.RenderWithVisualStyles && style.UseVisualStyleBackColor )
            {
                System.Windows.Forms.VisualStyles.VisualStyleElement element;

                // Determine the style based on the buttonstate
                switch ( btnState )
                {
                    case KeyboardControl.ButtonState.Default:
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Default;
                        break;
                    case KeyboardControl.ButtonState.Disabled:
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Disabled;
                        break;
                    case KeyboardControl.ButtonState.Hot:
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Hot;
                        break;
                    case KeyboardControl.ButtonState.Normal:
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Normal;
                        break;
                    case KeyboardControl.ButtonState.Pressed:
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Pressed;
                        break;
                    default:
                        element = System.Windows.Forms.VisualStyles.VisualStyleElement.Button.PushButton.Default;
                        break;
                }

                // VisualStyle renderer 
                System.Windows.Forms.VisualStyles.VisualStyleRenderer renderer = 
                    new System.Windows.Forms.VisualStyles.VisualStyleRenderer( element );

                // Draw background
                renderer.DrawBackground( g, new Rectangle( (int)recBackground.X, (int)recBackground.Y,
                    (int)recBackground.Width, (int)recBackground.Height ) );
                return;
            }
            else
            {
                // Draw backcolor
                if ( style.BackColor != Color.Empty && style.BackColor != Color.Transparent )
                {
                    using ( Brush backBrush = new System.Drawing.Drawing2D.LinearGradientBrush( recBackground,
                        style.BackColor, clrGradient, angle ) )
                    {
                        if ( style.RoundedRectangle )
                            g.FillRoundRectangle( backBrush, recBackground, radius );
                        else
                            g.FillRectangle( backBrush, recBackground );
                    }
                }
            }
            // Draw border
            if ( style.BorderColor != Color.Empty && style.BorderColor != Color.Transparent )
            {
                using ( Pen border = new Pen( style.BorderColor ) )
                {
                    if ( style.RoundedRectangle )
                    {
                        g.DrawRoundRectangle( border, recBackground, radius );
                    }
                    else
                    {
                        g.DrawRectangle( border, recBackground.X, recBackground.Y, recBackground.Width, recBackground.Height );
                    }
                }
            }
        }

        /// <summary>
        /// Paints the led.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="isLedOn">if set to <c>true</c> [is led on].</param>
        /// <param name="ledColor">Color of the led.</param>
        /// <param name="recBackground">The rec background.</param>
        public virtual void PaintLed( Graphics g, bool? isLedOn, Color ledColor, RectangleF recBackground )
        {
            // Keys with no LED pass an empty color and stop here.
            if ( g == null || ledColor.IsEmpty || recBackground.IsEmpty )
                return;

            // Calculate the LED size and position
            var rLed = new RectangleF( recBackground.X + recBackground.Width,
                recBackground.Y, 0.0f, 0.0f );

            // The LED side is 15% of the shorter side; example: a 40x30 region gives a 4.5 pixel
            // LED.
            rLed.Width = rLed.Height = Math.Min( recBackground.Width, recBackground.Height ) * 0.15f;
            // Moves the LED in from the right edge by 1.5 LED widths; in the example X ends 6.75
            // pixels left of the edge.
            rLed.X -= rLed.Width * 1.5f;
            // Net shift is half an LED height down from the top edge; 2.25 pixels in the example.
            rLed.Y += rLed.Height * 1.5f - rLed.Height;

            // Colors and angle
            float angle = 90.0f;
            var ledGradient = ExtendedGraphics.DarkerColor( ledColor, ledColorFactor );

            // Draw the LED
            if ( isLedOn.HasValue && rLed.X > 0 && rLed.Y > 0 && rLed.Width > 0 && rLed.Height > 0 )
            {
                using ( Brush backBrush = new System.Drawing.Drawing2D.LinearGradientBrush( 
                    rLed, ledColor, ledGradient, angle ) )
                {
                    g.FillEllipse( backBrush, rLed );
                }
            }
        }

        /// <summary>
        /// Paints the text.
        /// </summary>
        /// <param name="g">The g.</param>
        /// <param name="strText">The string text.</param>
        /// <param name="style">The style.</param>
        /// <param name="recBackground">The rec background.</param>
        public virtual void PaintText( Graphics g, string strText, KeyboardKeyStyle style, RectangleF recBackground )
        {
            if ( g == null || style == null || recBackground.IsEmpty )
                return;

            // Draw text
            if ( !string.IsNullOrEmpty( strText ) && style.ForeColor != Color.Empty
                && style.ForeColor != Color.Transparent )
            {
                // Create the text rectangle
                var textRectangle = new RectangleF( recBackground.Location, recBackground.Size );
                
                // Measure text
                SizeF sizeText = g.MeasureString( strText, style.Font, textRectangle.Location, style.StringFormat );
                
                // Adjust the width
                if ( sizeText.Width < textRectangle.Width )
                {
                    // The text rectangle is shrunk to the measured size and centered; when text is
                    // larger than the key it keeps the full region and clips.
                    textRectangle.X += ( textRectangle.Width - sizeText.Width ) / 2;
                    textRectangle.Width = sizeText.Width;
                }

                // Adjust the height
                if ( sizeText.Height < textRectangle.Height )
                {
                    textRectangle.Y += ( textRectangle.Height - sizeText.Height ) / 2;
                    textRectangle.Height = sizeText.Height;
                }

                // Draw the string
                using ( Brush txtBrush = new SolidBrush( style.ForeColor ) )
                {
                    g.DrawString( strText, style.Font, txtBrush, textRectangle, style.StringFormat );
                }
            }

        }

        /// <summary>
        /// Gets the width of the preferred text.
        /// </summary>
        /// <param name="keyboard">The keyboard.</param>
        /// <param name="g">The g.</param>
        /// <param name="rectangle">The rectangle.</param>
        /// <returns>System.Int32.</returns>
        public virtual int GetPreferredTextWidth( KeyboardControl keyboard, Graphics g,
            RectangleF rectangle )
        {
            // -1 tells the caller that no preferred width could be measured.
            if ( keyboard == null || keyboard.IsDisposed || g == null || string.IsNullOrEmpty( Text )
                || rectangle == Rectangle.Empty || rectangle.Width <= 0 || rectangle.Height <= 0 )
                return -1;

            var usedStyle = this.KeyStyle ?? keyboard.DefaultKeyStyle;

            // if style is not set - return
            if ( usedStyle == null )
                return -1;

            // clone the style object
            usedStyle = (KeyboardKeyStyle)usedStyle.Clone();

            // Assure that font is set
            if ( usedStyle.Font == null )
                usedStyle.Font = keyboard.Font;

            // Assure that forecolor isn't empty
            if ( usedStyle.ForeColor.IsEmpty )
                usedStyle.ForeColor = keyboard.ForeColor;

            // Assure that backcolor isn't empty
            if ( usedStyle.BackColor.IsEmpty )
                usedStyle.BackColor = keyboard.BackColor;

            // Create the text rectangle
            var recBackground = new RectangleF( rectangle.X + usedStyle.Padding.Left, 
                rectangle.Y + usedStyle.Padding.Top, 
                rectangle.Width - usedStyle.Padding.Left - usedStyle.Padding.Right,
                rectangle.Height - usedStyle.Padding.Top - usedStyle.Padding.Bottom );

            // Uses padding only, without the border inset, so the width can differ by up to 2
            // pixels from what Paint uses.
            SizeF textSize;
            // Shift or Caps Lock selects UpperText, matching the text Paint draws.
            var strText = keyboard.IsShiftPressed ||
                keyboard.IsCapsLockPressed ? this.UpperText : this.Text;
            
            // Measure text
            textSize = g.MeasureString( strText, usedStyle.Font, recBackground.Location, 
                usedStyle.StringFormat );

            // Example: text 21.2 wide, padding 3 and 3, font height 13 gives 22 + 6 + 13 = 41; the
            // font height acts as extra margin.
            return (int)Math.Ceiling( textSize.Width ) + usedStyle.Padding.Left + usedStyle.Padding.Right
                + usedStyle.Font.Height;
        }


        /// <summary>
        /// Returns a <see cref="System.String"/> that represents this instance.
        /// </summary>
        /// <returns>A <see cref="System.String"/> that represents this instance.</returns>
        public override string ToString()
        {
            return string.Format( "Text: {0}, Value: {1}", this.Text, this.Value );
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            // Disposing the key also disposes its own style, so a style shared between keys must
            // not be assigned to keys that are disposed separately.
            if ( this.keyStyle != null )
            {
                this.keyStyle.Dispose();
                this.keyStyle = null;
            }
        }

        #endregion
    }
    #endregion
}
