using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

namespace HelperLibrary.Keyboard
{
    /// <summary>
    /// A Keyboard control that displays a keyboard to enter alphabets, numbers and special characters like % , ... This user control provides properties for Numeric based keyboard
    /// as well as advanced QWERTY keyboard along with properties to modify the color of the Keys.
    /// </summary>
    [DefaultEvent(nameof(KeyboardKeyClick))]
    public class KeyboardControl : UserControl
    {
        private KeyboardKeyStyle defaultKeyStyle;
        /// <summary>
        /// Starts as NumericKeyPad, the first member, which the constructor builds. Assigning
        /// NumericKeyPad before any other value therefore changes nothing and raises no event.
        /// </summary>
        private KeyboardTypes keyboardType;
        private bool isShiftPressed;
        private bool isAltPressed;
        private bool isControlPressed;
        private bool isCapsLockPressed;
        /// <summary>
        /// Created up front because the constructor fills the built-in layout into this list. Rows
        /// and cells may be null: a null row becomes an empty band, and a null cell becomes a gap
        /// of width 1.
        /// </summary>
        private List<List<KeyboardKey>> keyboardKeys = new List<List<KeyboardKey>>();
        /// <summary>
        /// Must match the DefaultValue attribute on LedOffColor, or the designer will serialize the
        /// default.
        /// </summary>
        private Color ledOffColor = Color.Empty;
        /// <summary>
        /// Must match GetDefaultLedOnColor, which ResetLedOnColor and ShouldSerializeLedOnColor
        /// compare against.
        /// </summary>
        private Color ledOnColor = SystemColors.Highlight;
        private System.ComponentModel.IContainer components = null;

        #region Events
        /// <summary>
        ///  An error event to report runtime errors if any. This has to be handled to get notification about any errors.
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler<ErrorEventArgs> ErrorOccurred;
        /// <summary>
        /// An event notification for method to indicate that <see cref="KeyboardKeyDown"></see> property has changed. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler<KeyboardEventArgs> KeyboardKeyDownChanged;
        /// <summary>
        /// An event notification for method to indicate that <see cref="KeyboardKeyHover"></see> property has changed. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler<KeyboardEventArgs> KeyboardKeyHoverChanged;
        /// <summary>
        /// An event notification for method to indicate that a Keyboard Key <see cref="KeyboardKey"/> has been clicked. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler<KeyboardEventArgs> KeyboardKeyClick;
        /// <summary>
        /// <para>An event notification for method to paint a different background for a given key.</para>
        /// <br></br>
        /// </summary>
        /// <example>
        /// Below example loops through all Alphabet keys and changes the foreground for key to Blue if it is a vowel.
        /// <code>
        /// this.keyboardControl1.PaintKeyboardKey += (s, k) =>
        /// {
        ///     if (k != null && k.kBKey != null && k.kBKey.Text.Length==1)
        ///     {
        ///         char c = Convert.ToChar(k.kBKey.Text.ToLower());
        ///         if (c == 'a' || c == 'e' || c == 'i' || c == 'o' || c == 'u')
        ///         {
        ///             k.kBKey.Style.ForeColor = Color.Blue;
        ///         }
        ///     }
        /// };
        /// </code>
        /// </example>
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler<KeyboardEventArgs> PaintKeyboardKey;
        /// <summary>
        /// An event notification for method to indicate that <see cref="IsShiftPressed"></see> property has changed. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler ShiftPressedChanged;
        /// <summary>
        /// An event notification for method to indicate that <see cref="IsAltPressed"></see> property has changed. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler AltPressedChanged;
        /// <summary>
        /// An event notification for method to indicate that <see cref="IsControlPressed"></see> property has changed. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler ControlPressedChanged;
        /// <summary>
        /// An event notification for method to indicate that <see cref="IsCapsLockPressed"></see> property has changed. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Behavior")]
        public event EventHandler CapsLockPressedChanged;
        /// <summary>
        /// An event notification for method to indicate that <see cref="KeyboardControl.KeyboardType"/> property has changed. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        public event EventHandler KeyboardTypeChanged;
        /// <summary>
        /// An event notification for method to indicate that <see cref="KeyboardControl.LedOnColor"/> property has changed. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        public event EventHandler LedOnColorChanged;
        /// <summary>
        /// An event notification for method to indicate that <see cref="KeyboardControl.LedOffColor"/> property has changed. <br></br>
        /// </summary>
        [Browsable(true)]
        [Category("Appearance")]
        public event EventHandler LedOffColorChanged;
        #endregion Events

        #region Enums
        /// <summary>
        /// The built-in layouts built by PopulateKeyboardKeys. Custom leaves KeyboardKeys to the
        /// caller.
        /// </summary>
        public enum KeyboardTypes
        {
            /// <summary>
            /// Normal Numeric keyboard
            /// </summary>
            NumericKeyPad,
            /// <summary>
            /// Numeric Floating point keyboard with Minus sign and Dot.
            /// </summary>
            NumericFloatKeyPad,
            /// <summary>
            /// Keyboard with Yesterday, Today, Tomorrow and an empty text to mark date.
            /// </summary>
            DateKeyPad,
            /// <summary>
            /// KeyPad with Clear, AM, PM to use Period.
            /// </summary>
            PeriodKeyPad,
            /// <summary>
            /// KeyPad with Clear, AM, PM to use Period.
            /// </summary>
            Period4RowsKeyPad,
            /// <summary>
            /// Normal QWERTY keyboard with Blank, Back
            /// </summary>
            QwertyBasicKeyPad,
            /// <summary>
            /// QWERTY keyboard with Clear, Back
            /// </summary>
            QwertyAdvancedKeyPad,
            /// <summary>
            /// Normal QWERTY keyboard with Blank, Back
            /// </summary>
            QwertyURLBasicKeyPad,
            /// <summary>
            /// QWERTY keyboard with Clear, Back
            /// </summary>
            QwertyURLAdvancedKeyPad,
            /// <summary>
            /// Digits, a colon key and backspace, in a 3 x 4 grid.
            /// </summary>
            HourMinuteKeyPad,
            /// <summary>
            /// If you are specifying your custom keyboard object with <see cref="KeyboardKeys"/> property, this is the property you need to set to <see cref="KeyboardTypes.Custom"/>.
            /// </summary>
            Custom
        }
        /// <summary>
        /// Marks which keys toggle a modifier flag when pressed down.
        /// </summary>
        public enum AdvancedKeyType
        {
            /// <summary>
            /// Pressing a non-empty Normal key clears Shift, Alt and Control.
            /// </summary>
            Normal,
            Shift,
            Alt,
            Control,
            /// <summary>
            /// Toggled like the others, but a Normal key never clears it.
            /// </summary>
            CapsLock
        };

        /// <summary>
        ///  Style for the <see cref="KeyboardKey"/> to paint.
        /// </summary>
        /// <seealso cref="KeyboardControl.DefaultKeyStyle"/>
        /// <seealso cref="KeyboardKeyStyle"/>
        /// <seealso cref="KeyboardKey.Style"/>
        /// <seealso cref="KeyboardKey.OnPaint(KeyboardControl, Graphics, RectangleF, ButtonState)"/>
        public enum ButtonState
        {
            /// <seealso cref="KeyboardControl.DefaultKeyStyle"/>
            /// <seealso cref="KeyboardKeyStyle"/>
            /// <seealso cref="KeyboardKey.Style"/>
            /// <seealso cref="KeyboardKey.OnPaint(KeyboardControl, Graphics, RectangleF, ButtonState)"/>
            Default,
            /// <summary>
            /// Style is to use for disabled <see cref="KeyboardKey"/>.
            /// </summary>
            /// <seealso cref="KeyboardKey.Enabled"/>
            /// <seealso cref="KeyboardControl.DefaultKeyStyle"/>
            /// <seealso cref="KeyboardKeyStyle"/>
            /// <seealso cref="KeyboardKey.Style"/>
            /// <seealso cref="KeyboardKey.OnPaint(KeyboardControl, Graphics, RectangleF, ButtonState)"/>
            Disabled,
            /// <summary>
            /// Style is to use <see cref="KeyboardKey"/> when mouse is hover over it.
            /// </summary>
            /// <seealso cref="KeyboardControl.DefaultKeyStyle"/>
            /// <seealso cref="KeyboardKeyStyle"/>
            /// <seealso cref="KeyboardKey.Style"/>
            /// <seealso cref="KeyboardKey.OnPaint(KeyboardControl, Graphics, RectangleF, ButtonState)"/>
            Hot,
            /// <summary>
            /// Style is to use for normal non-selected <see cref="KeyboardKey"/>.
            /// </summary>
            /// <seealso cref="KeyboardControl.DefaultKeyStyle"/>
            /// <seealso cref="KeyboardKeyStyle"/>
            /// <seealso cref="KeyboardKey.Style"/>
            /// <seealso cref="KeyboardKey.OnPaint(KeyboardControl, Graphics, RectangleF, ButtonState)"/>
            Normal,
            /// <summary>
            /// Style is to use <see cref="KeyboardKey"/> when mouse button is pressed.
            /// </summary>
            /// <seealso cref="KeyboardControl.DefaultKeyStyle"/>
            /// <seealso cref="KeyboardKeyStyle"/>
            /// <seealso cref="KeyboardKey.Style"/>
            /// <seealso cref="KeyboardKey.OnPaint(KeyboardControl, Graphics, RectangleF, ButtonState)"/>
            Pressed            
        }
        #endregion Enums

        #region Constructor
        /// <summary>
        /// Constructor to instantiate a Keyboard Control
        /// </summary>
        public KeyboardControl()
            : base()
        {
            // Double buffering paints off-screen to cut flicker. Together with
            // AllPaintingInWmPaint below, background erasing is skipped, so each paint is a single
            // pass.
            DoubleBuffered = true;

            InitializeComponent();

            // The Disposed handler releases the default style, the key list and the back buffer.
            // After that KeyboardKeys is null, and members that read it must not run on a disposed
            // control.
            Disposed += KeyboardControl_Disposed;

            SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint, true);
            // Not selectable and not a tab stop, which keeps the control out of focus handling and
            // the tab order. TabStop is redeclared below with a matching default of false.
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;

            // The default look for keys: 2 of padding on each side, a ControlDark border, and
            // centered single-line text trimmed at a character boundary.
            DefaultKeyStyle = new KeyboardKeyStyle();
            DefaultKeyStyle.BorderColor = SystemColors.ControlDark;
            DefaultKeyStyle.Padding = new Padding(2);
            DefaultKeyStyle.StringFormat = new StringFormat();
            DefaultKeyStyle.StringFormat.FormatFlags = StringFormatFlags.NoWrap;
            DefaultKeyStyle.StringFormat.Trimming = StringTrimming.Character;
            DefaultKeyStyle.StringFormat.LineAlignment = StringAlignment.Center;
            DefaultKeyStyle.StringFormat.Alignment = StringAlignment.Center;

            // The KeyboardType setter only builds on a change, so the initial layout
            // (NumericKeyPad) has to be built here.
            PopulateKeyboardKeys(KeyboardType);
        }
        #endregion Constructor

        /// <summary>
        /// Invalidates a specific key in the keyboard.
        /// </summary>
        /// <param name="kbKey"></param>
        public void Invalidate(KeyboardKey kbKey)
        {
            // IsDisposed is checked first because the Disposed handler sets the key list to null,
            // and GetKeyboardKeyRegion would dereference it. A key not in the grid gets an empty
            // region, which the overload below ignores.
            if (IsDisposed || kbKey == null)
                return;

            RectangleF updateRec = GetKeyboardKeyRegion(kbKey);
            Invalidate(updateRec);
        }
        /// <summary>
        /// Invalidates the region in the control.
        /// </summary>
        /// <param name="recF"></param>
        public void Invalidate(RectangleF recF)
        {
            if (IsDisposed || recF.IsEmpty)
                return;

            // The position is floored and the size ceiled: (10.6, 4.2, 20.3, 9.5) becomes (10, 4,
            // 21, 10). Passing false leaves child controls out of the invalidation.
            Invalidate(new Rectangle((int)Math.Floor(recF.X),(int)Math.Floor( recF.Y),(int)Math.Ceiling( recF.Width),(int)Math.Ceiling(recF.Height)), false);
        }

        #region Keyboard Keys        
        /// <summary>
        /// Default color for LedOnColor
        /// </summary>
        private Color GetDefaultLedOnColor()
        {
            // The single source of the LedOn default. The field initializer and the designer's
            // Reset and ShouldSerialize pair rely on it.
            return SystemColors.Highlight;
        }
        /// <summary>
        /// Resets the property LedOnColor to it's default value
        /// </summary>
        /// <seealso cref="KeyboardControl.LedOnColor"/>
        public void ResetLedOnColor()
        {
            LedOnColor = GetDefaultLedOnColor();
        }
        /// <summary>
        /// Helps in deciding if the LedOnColor property should be saved in resource files or not
        /// </summary>
        /// <seealso cref="KeyboardControl.LedOnColor"/>
        private bool ShouldSerializeLedOnColor()
        {
            // The designer finds this by naming convention. Returning false keeps the default out
            // of generated code.
            return LedOnColor != GetDefaultLedOnColor();
        }
        /// <summary>
        /// <para>The background color of the key when it is turned with Shift, Caps Lock and other keys that are used to toggle and set value.</para>
        /// <para>For example, consider a Caps Lock key when it is toggled, displays a LED color behind it based on Caps Lock key LED value.</para>
        /// <para>The Caps Lock key color is set to the value set to this property <see cref="KeyboardControl.LedOnColor"/>, when it is set to On.</para>
        /// </summary>
        [Category("Appearance")]
        public Color LedOnColor
        {
            get
            {
                return ledOnColor;
            }
            set
            {
                // An equal value returns without repainting or raising the event. The whole
                // control is repainted rather than one key. Exceptions from handlers are reported
                // through OnErrorOccurred instead of leaving the setter.
                if (ledOnColor != value)
                {
                    ledOnColor = value;
                    Invalidate(false);

                    try
                    { OnLedOnColorChanged(); }
                    catch (Exception ex)
                    { OnErrorOccurred(ex); }
                }
            }
        }
        /// <summary>
        /// <para>The background color of the key when it is not turned. 
        /// The background color of the key when it is turned with Shift, Caps Lock and other keys that are used to toggle and set value.</para>
        /// <para>For example, consider a Caps Lock key when it is toggled, displays a LED color behind it based on Caps Lock key LED value.</para>
        /// <para>The Caps Lock key color is set to the value set to this property <see cref="KeyboardControl.LedOnColor"/>, when it is set to On.
        /// It is set to color pointed by <see cref="KeyboardControl.LedOffColor"/>, when it is set to Off.</para>
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Color), "")]
        public Color LedOffColor
        {
            get
            {
                return ledOffColor;
            }
            set
            {
                if (ledOffColor != value)
                {
                    ledOffColor = value;
                    Invalidate(false);

                    try
                    { OnLedOffColorChanged(); }
                    catch (Exception ex)
                    { OnErrorOccurred(ex); }
                }
            }
        }
        /// <summary>
        /// Returns if the Caps Lock key has been toggled or not. 
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool IsCapsLockPressed
        {
            get
            {
                return isCapsLockPressed;
            }
            set
            {
                // Same pattern as LedOnColor. This flag is toggled from the KeyboardKeyDown
                // setter, but a Normal key never clears it.
                if (isCapsLockPressed != value)
                {
                    isCapsLockPressed = value;
                    Invalidate(false);

                    try
                    { OnCapsLockPressedChanged(); }
                    catch (Exception ex)
                    { OnErrorOccurred(ex); }
                }
            }
        }
        /// <summary>
        /// Returns if the Control key has been toggled or not. This toggle value is reset to false, when a key(<see cref="KeyboardKeyDown"/>) is down.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool IsControlPressed
        {
            get
            {
                return isControlPressed;
            }
            set
            {
                if (isControlPressed != value)
                {
                    isControlPressed = value;
                    Invalidate(false);

                    try
                    { OnControlPressedChanged(); }
                    catch (Exception ex)
                    { OnErrorOccurred(ex); }
                }
            }
        }
        /// <summary>
        /// Returns if the Alt key has been toggled or not. This toggle value is reset to false, when a key(<see cref="KeyboardKeyDown"/>) is down.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool IsAltPressed
        {
            get
            {
                return isAltPressed;
            }
            set
            {
                if (isAltPressed != value)
                {
                    isAltPressed = value;
                    Invalidate(false);

                    try
                    { OnAltPressedChanged(); }
                    catch (Exception ex)
                    { OnErrorOccurred(ex); }
                }
            }
        }
        /// <summary>
        /// Returns if the Shift key has been toggled or not. This toggle value is reset to false, when a key(<see cref="KeyboardKeyDown"/>) is down.
        /// </summary>
        [Category("Behavior")]
        [DefaultValue(false)]
        public bool IsShiftPressed
        {
            get
            {
                return isShiftPressed;
            }
            set
            {
                // Also set from the KeyboardKeyDown setter. ShiftPressedChanged can therefore fire
                // from inside a mouse press, before KeyboardKeyDownChanged.
                if (isShiftPressed != value)
                {
                    isShiftPressed = value;
                    Invalidate(false);

                    try
                    { OnShiftPressedChanged(); }
                    catch (Exception ex)
                    { OnErrorOccurred(ex); }
                }
            }
        }

        private KeyboardKey keyboardKeyHover;
        private KeyboardKey keyboardKeyDown;

        /// <summary>
        /// <para>Get or sets the <see cref="KeyboardKey"/> that is currently down.</para>
        /// <para>KeyboardKeyDown property gets set when <see cref="MouseDown"/> of this control happens.</para>
        /// </summary>
        /// <example>
        /// <code>
        /// keyboardControl1.KeyboardKeyClick += (s, k) =>
        ///    {                
        ///        if (k.kBKey.KeyType == KeyboardControl.AdvancedKeyType.Shift)
        ///        {
        ///            radKeyboard.IsShiftPressed = !radKeyboard.IsShiftPressed;
        ///        }
        ///        else if (k.kBKey.KeyType == KeyboardControl.AdvancedKeyType.Control)
        ///        {
        ///            radKeyboard.IsControlPressed = !radKeyboard.IsControlPressed;
        ///        }
        ///        else if (k.kBKey.KeyType == KeyboardControl.AdvancedKeyType.Alt)
        ///        {
        ///            radKeyboard.IsAltPressed = !radKeyboard.IsAltPressed;
        ///        }
        ///        else if (k.kBKey.KeyType == KeyboardControl.AdvancedKeyType.CapsLock)
        ///        {
        ///            radKeyboard.IsCapsLockPressed = !radKeyboard.IsCapsLockPressed;
        ///        }
        ///     };
        /// //Handling the KeyboardKeyDownChanged event
        /// keyboardControl         = keyboardControlLeft;
        /// keyboardControl.Font    = fontKeyboard;
        /// 
        /// keyboardControl.KeyboardKeyDownChanged += (s, k) =>
        /// {
        ///     string sTextBoxText = txtText.Text;
        ///     if (txtText.Enabled && k.kBKey != null)
        ///     {
        ///         int selStart = txtText.SelectionStart;
        ///         bool delKey = false;
        ///         bool backSpace = false;
        ///
        ///         //Find if it is Delete key. 
        ///         foreach (string strKeyText in k.kBKey.KeyDownText)
        ///         {
        ///             if (strKeyText == "{DEL}")
        ///             {
        ///                 delKey = true;
        ///                 break;
        ///             }
        ///         }
        ///
        ///         //Find if it is Backspace key. 
        ///         foreach (string strKeyText in k.kBKey.KeyDownText)
        ///         {
        ///             if (strKeyText == "{BACKSPACE}")
        ///             {
        ///                 backSpace = true;
        ///                 break;
        ///             }
        ///         }
        ///         
        ///         if (delKey)
        ///         {
        ///             //Handle delete key
        ///         }
        ///         else if (backSpace) //Backspace key
        ///         {
        ///             if (sTextBoxText.Length > 0)
        ///             {
        ///                 txtText.Text = sTextBoxText.Remove(sTextBoxText.Length - 1);
        ///                 txtText.Focus();
        ///                 txtText.SelectionStart = txtText.Text.Length;
        ///             }
        ///         }
        ///         else if (k.kBKey.KeyType == KeyboardControl.AdvancedKeyType.Shift)
        ///         {
        ///             k.Handled = true; //Don't allow KeyboardKeyClick event to trigger for Shift key. 
        ///             radKeyboardLeft.IsShiftPressed = !radKeyboardLeft.IsShiftPressed;
        ///         }
        ///         else if (k.kBKey.KeyType == KeyboardControl.AdvancedKeyType.Control)
        ///         {
        ///             k.Handled = true; //Don't allow KeyboardKeyClick event to trigger for Control key. 
        ///             radKeyboardLeft.IsControlPressed = !radKeyboardLeft.IsControlPressed;
        ///         }
        ///         else if (k.kBKey.KeyType == KeyboardControl.AdvancedKeyType.Alt)
        ///         {
        ///             k.Handled = true; //Don't allow KeyboardKeyClick event to trigger for Alt key. 
        ///             radKeyboardLeft.IsAltPressed = !radKeyboardLeft.IsAltPressed;
        ///         }
        ///         else if (k.kBKey.KeyType == KeyboardControl.AdvancedKeyType.CapsLock)
        ///         {
        ///             k.Handled = true; //Don't allow KeyboardKeyClick event to trigger for Caps Lock key. 
        ///             radKeyboardLeft.IsCapsLockPressed = !radKeyboardLeft.IsCapsLockPressed;
        ///         }
        ///     }
        /// };
        /// </code>
        /// </example>
        [Browsable(false)]
        public KeyboardKey KeyboardKeyDown
        {
            get
            {
                return keyboardKeyDown;
            }
            set
            {
                // The previous key is kept so that both its cell and the new key's cell are
                // repainted. Invalidate ignores null and keys that are not in the grid.
                KeyboardKey oldkeyboardKeyDown = keyboardKeyDown;
                if ((keyboardKeyDown != value))
                {
                    keyboardKeyDown = value;
                    if (KeyboardKeyDown != null)
                    {
                        // Modifiers toggle on the press, not on the release. MouseUp and
                        // MouseLeave set this back to null between presses, so each press of Shift
                        // flips IsShiftPressed exactly once. Assigning null changes no modifier.
                        switch (KeyboardKeyDown.KeyType)
                        {
                            case AdvancedKeyType.Shift:
                                IsShiftPressed = !IsShiftPressed;
                                break;
                            case AdvancedKeyType.Alt:
                                IsAltPressed = !IsAltPressed;
                                break;
                            case AdvancedKeyType.Control:
                                IsControlPressed = !IsControlPressed;
                                break;
                            case AdvancedKeyType.CapsLock:
                                IsCapsLockPressed = !IsCapsLockPressed;
                                break;
                            case AdvancedKeyType.Normal:
                                // Caps Lock is left as it is here. Only Shift, Alt and Control
                                // drop after a real key. A key whose IsEmpty is true leaves every
                                // modifier unchanged.
                                if (!KeyboardKeyDown.IsEmpty)
                                {
                                    IsShiftPressed = false;
                                    IsAltPressed = false;
                                    IsControlPressed = false;
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    Invalidate(oldkeyboardKeyDown);
                    Invalidate(value);

                    // Raised after the modifier flags are updated and their own change events have
                    // fired, so a KeyboardKeyDownChanged handler already sees the toggled state.
                    try
                    { OnKeyboardKeyDownChanged(value); }
                    catch (Exception ex)
                    { OnErrorOccurred(ex); }
                }
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="KeyboardKey"/> that is hover.
        /// </summary>
        [Browsable(false)]
        public KeyboardKey KeyboardKeyHover
        {
            get
            {
                return keyboardKeyHover;
            }
            set
            {
                KeyboardKey oldkeyboardKeyHover = keyboardKeyHover;
                if ((keyboardKeyHover != value) )
                {
                    keyboardKeyHover = value;
                    Invalidate(oldkeyboardKeyHover);
                    Invalidate(value);

                    try
                    { OnKeyboardKeyHoverChanged(value); }
                    catch (Exception ex)
                    { OnErrorOccurred(ex); }
                }
            }
        }
        /// <summary>
        /// <para>Default <see cref="KeyboardKeyStyle"/> to use to paint <see cref="KeyboardKey"/> font, border and background.</para>
        /// <para>This can be overridden with the properties set in the <see cref="KeyboardKeyStyle"/> passed to the <see cref="KeyboardKey"/> constructor.</para>
        /// <br></br> For more details on <see cref="KeyboardKey"/> and <see cref="KeyboardKeyStyle"/>, see the sections below.<br></br> <br></br>
        /// <list type="bullet">
        /// <item><description><see cref="KeyboardKey"/></description></item>
        /// <item><description><see cref="KeyboardKeyStyle"/></description></item>
        /// <item><description><see cref="KeyboardKeyClass"/></description></item>
        /// <item><description><see cref="ButtonState"/></description></item>
        /// </list>
        /// </summary>
        /// <example>
        /// <code>
        /// KeyboardControl keyboardControl1            = new KeyboardControl();
        /// 
        /// keyboardControl1.DefaultKeyStyle = new KeyboardKeyStyle();
        /// keyboardControl1.DefaultKeyStyle.ForeColor = Color.Black;
        /// keyboardControl1.DefaultKeyStyle.FontStyle.Font = new Font(keyboardControl1.Font, FontStyle.Bold);
        /// keyboardControl1.DefaultKeyStyle.BackColor = Color.White;
        /// keyboardControl1.DefaultKeyStyle.BorderColor = Color.Lime;
        /// keyboardControl1.DefaultKeyStyle.BorderWidth = 1;
        /// keyboardControl1.DefaultKeyStyle.RoundedCornerWidth = 10;
        /// keyboardControl1.DefaultKeyStyle.BottomRightShadowColor = Color.Teal;
        /// keyboardControl1.DefaultKeyStyle.BottomRightShadowThickness = 4;
        /// keyboardControl1.DefaultKeyStyle.PressedKeyXTransformShiftFactor = 1;
        /// keyboardControl1.DefaultKeyStyle.PressedKeyYTransformShiftFactor = 1;
        /// keyboardControl1.DefaultKeyStyle.StringFormat = new StringFormat();
        /// keyboardControl1.DefaultKeyStyle.StringFormat.FormatFlags = StringFormatFlags.NoWrap;
        /// keyboardControl1.DefaultKeyStyle.StringFormat.Trimming = StringTrimming.Character;
        /// keyboardControl1.DefaultKeyStyle.StringFormat.LineAlignment = StringAlignment.Center;
        /// keyboardControl1.DefaultKeyStyle.StringFormat.Alignment = StringAlignment.Center;
        /// </code>
        /// </example>
        [Browsable(false)]
        public KeyboardKeyStyle DefaultKeyStyle
        {
            get
            {
                return defaultKeyStyle;
            }
            protected set
            {
                defaultKeyStyle = value;
            }
        }
        /// <summary>
        /// <para>Gets or sets the <see cref="KeyboardTypes"/> to display the keypad. On selecting <see cref="KeyboardTypes"/> once, the keypad to that type
        /// is populated in the <see cref="KeyboardKeys"/> property. The <see cref="RowsCount"/> and <see cref="MaxColsCount"/> also gets updated.</para>
        /// </summary>
        /// Following are set of keypads that can be selected. 
        /// <table border="0" >
        /// <tr>
        /// <td> 
        /// <div>
        /// <table>
        /// <tr>
        /// <td align="center"><b>Numeric</b></td>
        /// <td align="center"><b>NumericFloat</b></td>
        /// <td align="center"><b>Date</b></td>
        /// </tr>
        /// <tr>
        /// <td>{ '1', '2', '3' }</td>
        /// <td>{ '1', '2', '3' }</td>
        /// <td>{ 'Blank'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ '4', '5', '6' }</td>
        /// <td>{ '4', '5', '6' }</td>
        /// <td>{ 'Yesterday'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ '7', '8', '9' }</td>
        /// <td>{ '7', '8', '9' }</td>
        /// <td>{ 'Today'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ 'Clear', '0', '&lt;' }</td>
        /// <td>{ '+', '0', '-'   }</td>
        /// <td>{ 'Tomorrow'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ }</td>
        /// <td>{ 'Clear', '.', '&lt;' }</td>
        /// <td>{ }</td>
        /// </tr>
        /// </table>
        /// </div>
        /// </td>
        /// <td> 
        /// <div>
        /// <table>
        /// <tr>
        /// <td align="center"><b>Period</b></td>
        /// <td align="center"><b>Period4Rows</b></td>
        /// <td align="center"><b>QwertyBasic</b></td>
        /// </tr>
        /// <tr>
        /// <td>{ 'Clear', 'AM', 'PM'}</td>
        /// <td>{ 'Clear', 'AM', 'PM'}</td>
        /// <td>{ '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '-', '.com', 'Back'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ }</td>
        /// <td>{ }</td>
        /// <td>{ 'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p', '[', ']', 'Blank'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ }</td>
        /// <td>{ }</td>
        /// <td>{ 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', ';', '\'', '@', 'Shift'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ }</td>
        /// <td>{ }</td>
        /// <td>{ 'z', 'x', 'c', 'v', 'b', 'n', 'm', ',', '.', '/', '\', 'Caps Lock'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ }</td>
        /// <td>{ }</td>
        /// <td>{ 'Blank', 'Space', 'Blank'}</td>
        /// </tr>
        /// </table>
        /// </div>
        /// </td>
        /// <td> 
        /// <div>
        /// <table>
        /// <tr>
        /// <td align="center"><b>QwertyAdvanced</b></td>
        /// <td align="center"><b>QwertyURLBasic</b></td>
        /// <td align="center"><b>QwertyURLAdvanced</b></td>
        /// </tr>
        /// <tr>
        /// <td>{ '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '-', '.com', 'Back'}</td>
        /// <td>{ '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '-', '.com', 'Back'}</td>
        /// <td>{ '1', '2', '3', '4', '5', '6', '7', '8', '9', '0', '-', '.com', 'Back'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ 'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p', '[', ']', 'Clear'}</td>
        /// <td>{ 'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p', '[', ']', 'Blank'}</td>
        /// <td>{ 'q', 'w', 'e', 'r', 't', 'y', 'u', 'i', 'o', 'p', '[', ']', 'Clear'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', ';', '\'', '@', 'Shift'}</td>
        /// <td>{ 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', ';', '\'', '@', 'Shift'}</td>
        /// <td>{ 'a', 's', 'd', 'f', 'g', 'h', 'j', 'k', 'l', ';', '\'', '@', 'Shift'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ 'z', 'x', 'c', 'v', 'b', 'n', 'm', ',', '.', '/', '\', 'Caps Lock'}</td>
        /// <td>{ 'z', 'x', 'c', 'v', 'b', 'n', 'm', ',', '.', '/', '\', 'Caps Lock'}</td>
        /// <td>{ 'z', 'x', 'c', 'v', 'b', 'n', 'm', ',', '.', '/', '\', 'Caps Lock'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ 'Blank', 'Space', Blank'}</td>
        /// <td>{ 'Blank', 'Space', "http://", "www.", ".com"}</td>
        /// <td>{ 'Blank', 'Space', "http://", "www.", ".com"}</td>
        /// </tr>
        /// </table>
        /// </div>
        /// </td>
        /// <td> 
        /// <div>
        /// <table>
        /// <tr>
        /// <td align="center"><b>HourMinute</b></td>
        /// </tr>
        /// <tr>
        /// <td>{ '1', '2', '3'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ '4', '5', '6'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ '7', '8', '9'}</td>
        /// </tr>
        /// <tr>
        /// <td>{ ':', '0', '&lt;'}</td>
        /// </tr>
        /// </table>
        /// </div>
        /// </td>
        /// </tr>
        /// </table>
        ///
        /// <para>The above table can be populated with following point statements, one after another. 
        /// This statement has to be called in the same order from top to bottom, 
        /// only if a custom keyboard needs to be populated (Note : <see cref="KeyboardTypes.Custom"/>). </para>
        /// <code>
        ///    KeyboardControl keyboardControl1;
        ///    //Build the Keyboard using List 
        ///    List&lt;KeyboardKey&gt; row;
        ///
        ///    row = new List&lt;KeyboardKey&gt;();
        ///    row.Add(new KeyboardKey("1", "!"));
        ///    row.Add(new KeyboardKey("2", "@"));
        ///    row.Add(new KeyboardKey("3", "#"));
        ///    row.Add(new KeyboardKey("4", "$"));
        ///    row.Add(new KeyboardKey("5", "%"));
        ///    row.Add(new KeyboardKey("6", "^"));
        ///    row.Add(new KeyboardKey("7", "&amp;"));
        ///    row.Add(new KeyboardKey("8", "*"));
        ///    row.Add(new KeyboardKey("9", "("));
        ///    row.Add(new KeyboardKey("0", ")"));
        ///    row.Add(new KeyboardKey("-", "_"));
        ///    row.Add(new KeyboardKey(".com", "+"));
        ///    row.Add(new KeyboardKey("Back", "{BACKSPACE}"));
        ///    row[row.Count - 1].WidthRatio = 1.5f;
        ///    KeyboardKeys.Add(row);
        ///            
        ///    row = new List&lt;KeyboardKey&gt;();
        ///    row.Add(new KeyboardKey("q", "Q"));
        ///    row.Add(new KeyboardKey("w", "W"));
        ///    row.Add(new KeyboardKey("e", "E"));
        ///    row.Add(new KeyboardKey("r", "R"));
        ///    row.Add(new KeyboardKey("t", "T"));
        ///    row.Add(new KeyboardKey("y", "Y"));
        ///    row.Add(new KeyboardKey("u", "U"));
        ///    row.Add(new KeyboardKey("i", "I"));
        ///    row.Add(new KeyboardKey("o", "O"));
        ///    row.Add(new KeyboardKey("p", "P"));
        ///    row.Add(new KeyboardKey("[", "{"));
        ///    row.Add(new KeyboardKey("]", "}"));
        ///    row.Add(new KeyboardKey(true));
        ///    row[row.Count - 1].WidthRatio = 1.5f;
        ///    KeyboardKeys.Add(row);
        ///    
        ///    row = new List&lt;KeyboardKey&gt;();
        ///    row.Add(new KeyboardKey("a", "A"));
        ///    row.Add(new KeyboardKey("s", "S"));
        ///    row.Add(new KeyboardKey("d", "D"));
        ///    row.Add(new KeyboardKey("f", "F"));
        ///    row.Add(new KeyboardKey("g", "G"));
        ///    row.Add(new KeyboardKey("h", "H"));
        ///    row.Add(new KeyboardKey("j", "J"));
        ///    row.Add(new KeyboardKey("k", "K"));
        ///    row.Add(new KeyboardKey("l", "L"));
        ///    row.Add(new KeyboardKey(";", ":"));
        ///    row.Add(new KeyboardKey("'", "\""));
        ///    row.Add(new KeyboardKey("@", "~"));
        ///    row.Add(new KeyboardKey("Shift", "+", KeyboardControl.AdvancedKeyType.Shift));
        ///    row[row.Count - 1].WidthRatio = 1.5f;
        ///    KeyboardKeys.Add(row);
        ///    
        ///    row = new List&lt;KeyboardKey&gt;();
        ///    row.Add(new KeyboardKey("z", "Z"));
        ///    row.Add(new KeyboardKey("x", "X"));
        ///    row.Add(new KeyboardKey("c", "C"));
        ///    row.Add(new KeyboardKey("v", "V"));
        ///    row.Add(new KeyboardKey("b", "B"));
        ///    row.Add(new KeyboardKey("n", "N"));
        ///    row.Add(new KeyboardKey("m", "M"));
        ///    row.Add(new KeyboardKey(",", "&lt;"));
        ///    row.Add(new KeyboardKey(".", "&gt;"));
        ///    row.Add(new KeyboardKey("/", "?"));
        ///    row.Add(new KeyboardKey("\\", "|"));
        ///    row.Add(new KeyboardKey("Caps Lock", "+", KeyboardControl.AdvancedKeyType.CapsLock));
        ///    row[row.Count - 1].WidthRatio = 2.5f;
        ///            
        ///    KeyboardKeys.Add(row);
        ///    
        ///    row = new List&lt;KeyboardKey&gt;();
        ///    row.Add(new KeyboardKey(true));                
        ///    row[row.Count - 1].WidthRatio = 3.0f;            
        ///    row.Add(new KeyboardKey(" "));            
        ///    row[row.Count - 1].WidthRatio = 7.0f;
        ///    row.Add(new KeyboardKey(true));
        ///    row[row.Count - 1].WidthRatio = 3.5f;
        ///    
        ///    KeyboardKeys.Add(row);
        /// </code>
        [Category("Behavior")]
        [DefaultValue(typeof(KeyboardTypes), "KeyPad")]
        public KeyboardTypes KeyboardType
        {
            get
            {
                return keyboardType;
            }
            set
            {
                if (keyboardType != value)
                {
                    keyboardType = value;
                    // The field is updated before the rows are rebuilt, and the event follows.
                    // KeyboardTypeChanged handlers therefore see the new rows.
                    PopulateKeyboardKeys(value);

                    try
                    { OnKeyboardTypeChanged(); }
                    catch (Exception ex)
                    { OnErrorOccurred(ex); }
                }
            }
        }
        /// <summary>
        /// <para>Gets or sets the custom <see cref="KeyboardKeys"/> to display. Only keypads with custom gets populated with this property in the <see cref="KeyboardKeys"/> property.</para>
        /// <para>The <see cref="RowsCount"/> and <see cref="MaxColsCount"/> also gets updated.</para>
        /// </summary>
        [Browsable(false)]
        public List<List<KeyboardKey>> KeyboardKeys
        {
            get
            {
                return keyboardKeys;
            }
            protected set
            {
                // Callers normally fill the list from the getter in place. Replacing it is left to
                // derived classes.
                keyboardKeys = value;
            }
        }

        /// <summary>
        /// Returns the number of rows in the <see cref="KeyboardKeys"/> property.
        /// </summary>
        [Browsable(false)]
        public virtual int RowsCount
        {
            get
            {
                // Null rows are counted, so each one takes an equal share of the height.
                return KeyboardKeys.Count;
            }
        }
        /// <summary>
        /// Returns the maximum number of cols in all rows in the <see cref="KeyboardKeys"/> property.
        /// </summary>
        [Browsable(false)]
        public virtual int MaxColsCount
        {
            get
            {
                int row;
                // Returns -1 when there is no non-null row.
                return GetMaxKeyboardKeysCount(out row);
            }
        }
        /// <summary>
        /// Returns the number of <see cref="KeyboardKey"/> in all row in the <see cref="KeyboardKeys"/> property. Empry keys also get's counted.
        /// </summary>
        [Browsable(false)]
        public virtual int KeyboardKeysCount
        {
            get
            {
                int counter = 0;
                foreach (List<KeyboardKey> row in KeyboardKeys)
                {
                    // Null rows are skipped. Null cells inside a row are counted.
                    if (row != null)
                    {
                        counter += row.Count;
                    }
                }

                return counter;
            }
        }
        #endregion Keyboard Keys

        #region TaBStop fix
        /// <summary>
        /// Let the Keyboard control act like a button control and not a container to stop delivering keyboard events  to this control 
        /// when <see cref="TabStop"/> is <see langword="false"/>. 
        /// </summary>
        /// <example> NOTE: This property value has to be set as <see langword="false"/> for the control to avoid
        /// triggering <see cref="OnKeyDown( KeyEventArgs )"/> event.
        /// <code>
        /// radKeyboard.TabStop = false;            
        /// </code>
        /// </example>
        [DefaultValue(false)]
        public new bool TabStop
        {
            get
            {
                return base.TabStop;
            }
            set
            {
                // The DefaultValue of false matches the constructor's assignment, so the designer
                // does not write it out.
                base.TabStop = value;
            }
        }        
        #endregion TaBStop fix        

        #region Font, BackGround Colors

        /// <summary>
        /// Font for the Control. On setting the Font, the control gets invalidate to paint with new font.
        /// </summary>
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
                // A full repaint follows every assignment, even of the same font.
                Invalidate();
            }
        }
        /// <summary>
        /// <para>Background color for the control</para>
        /// <para>If the color is not specifically set, then the parent color is given preference.</para>
        /// </summary>
        public override Color BackColor
        {
            get
            {
                // The Control system color counts as "not set". While it is in effect and a parent
                // exists, the parent's BackColor is reported, and empty regions are filled with
                // it. Any other color, or having no parent, gives the control's own color.
                return base.BackColor == SystemColors.Control && this.Parent != null ? this.Parent.BackColor : base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }        
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle |= 0x20; // Turn on WS_EX_TRANSPARENT
                return cp;
            }
        }

        #endregion Font, BackGround Colors

        #region Paint Buffers        
        private Bitmap bmpBuffer = null;
        /// <summary>
        /// Back buffer to paint on the keyboard key to improve painting performance and experience. Resizing is also updated after painting last image.
        /// </summary>
        [Browsable(false)]
        protected Bitmap BmpBuffer
        {
            get
            {
                if (!IsDisposed)
                {
                    // The bitmap is rebuilt whenever its size differs from the control's, and the
                    // old one is disposed first. Callers must not hold an instance across a
                    // resize. Once the control is disposed, no new bitmap is made.
                    if (bmpBuffer == null || this.Size != bmpBuffer.Size)
                    {
                        if (bmpBuffer != null)
                        {
                            bmpBuffer.Dispose();
                            bmpBuffer = null;
                        }
                        bmpBuffer = new Bitmap(Width, Height);
                    }
                }

                return bmpBuffer;
            }
            set
            {
                // The control owns the assigned bitmap. The previous bitmap is disposed here, and
                // this one is disposed on replacement or when the control is disposed.
                if (bmpBuffer != value)
                {
                    if (bmpBuffer != null)
                    {
                        bmpBuffer.Dispose();
                        bmpBuffer = null;
                    }

                    bmpBuffer = value;
                }
            }
        }
        #endregion Paint Buffers        

        #region Destructor
        /// <summary>
        /// Destructor that frees all the allocated resource and memory.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void KeyboardControl_Disposed(object sender, EventArgs e)
        {
            if (defaultKeyStyle != null)
            {
                defaultKeyStyle.Dispose();
                defaultKeyStyle = null;
            }

            if (keyboardKeys != null)
            {
                keyboardKeys.Clear();
                keyboardKeys = null;
            }

            if (bmpBuffer != null)
            {
                bmpBuffer.Dispose();
                bmpBuffer = null;
            }
        }
        #endregion Destructor

        /// <summary>
        /// Handles the <see cref="GotFocus"/> event, raises the event, overwriting to be handled internally for UI control look and treatment.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
        }

        #region eventTriggers               
        /// <summary>
        /// Raises the <see cref="LedOnColorChanged"/> event.
        /// </summary>
        protected virtual void OnLedOnColorChanged()
        {
            if (LedOnColorChanged != null)
            {
                LedOnColorChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Raises the <see cref="LedOffColorChanged"/> event.
        /// </summary>
        protected virtual void OnLedOffColorChanged()
        {
            if (LedOffColorChanged != null)
            {
                LedOffColorChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Raises the <see cref="CapsLockPressedChanged"/> event.
        /// </summary>
        protected virtual void OnCapsLockPressedChanged()
        {
            if (CapsLockPressedChanged != null)
            {
                CapsLockPressedChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Raises the <see cref="ControlPressedChanged"/> event.
        /// </summary>
        protected virtual void OnControlPressedChanged()
        {
            if (ControlPressedChanged != null)
            {
                ControlPressedChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Raises the <see cref="AltPressedChanged"/> event.
        /// </summary>
        protected virtual void OnAltPressedChanged()
        {
            if (AltPressedChanged != null)
            {
                AltPressedChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Raises the <see cref="ShiftPressedChanged"/> event.
        /// </summary>
        protected virtual void OnShiftPressedChanged()
        {
            if (ShiftPressedChanged != null)
            {
                ShiftPressedChanged(this, EventArgs.Empty);
            }
        }
        /// <summary>
        /// Raises the <see cref="KeyboardKeyDownChanged"/> event.
        /// </summary>
        /// <param name="kbKey"></param>
        protected void OnKeyboardKeyDownChanged(KeyboardKey kbKey)
        {
            // Null is not reported, so the release on MouseUp or MouseLeave raises no
            // KeyboardKeyDownChanged. Handlers see only presses.
            if (kbKey != null && KeyboardKeyDownChanged != null)
            {
                KeyboardKeyDownChanged(this, new KeyboardEventArgs(kbKey));
            }
        }
        /// <summary>
        /// Raises the <see cref="KeyboardKeyHoverChanged"/> event.
        /// </summary>
        /// <param name="kbKey"></param>
        protected void OnKeyboardKeyHoverChanged(KeyboardKey kbKey)
        {
            // Moving off all keys raises nothing. Only entering a key is reported.
            if (kbKey != null && KeyboardKeyHoverChanged != null)
            {
                KeyboardKeyHoverChanged(this, new KeyboardEventArgs(kbKey));
            }
        }
        /// <summary>
        /// Raises the <see cref="KeyboardKeyClick"/> event.
        /// </summary>
        /// <param name="kbKey"></param>
        protected void OnKeyboardKeyClick(KeyboardKey kbKey)
        {
            // Disabled keys, and presses that hit no key, raise no click.
            if (kbKey != null && KeyboardKeyClick != null && kbKey.Enabled)
            {
                KeyboardKeyClick(this, new KeyboardEventArgs(kbKey));
            }
        }
        /// <summary>
        /// Raises the <see cref="KeyboardTypeChanged"/> event.
        /// </summary>
        protected virtual void OnKeyboardTypeChanged()
        {
            if (KeyboardTypeChanged != null)
            {
                KeyboardTypeChanged(this, EventArgs.Empty);
            }
        }
        #endregion eventTriggers                

        #region Keyboard Get, Count
        /// <summary>
        /// Gets the preferred text width of the <see cref="KeyboardKey"/> with the longest text, or -1 if there are no keys.
        /// </summary>
        /// <returns></returns>
        public virtual int GetPreferredKeyWidth()
        {
            KeyboardKey longestKey = null;
            foreach (List<KeyboardKey> row in KeyboardKeys)
            {
                if (row == null)
                    continue;

                foreach (KeyboardKey key in row)
                {
                    if (key == null)
                        continue;

                    // The longest key is chosen by character count of Text, not by measured width.
                    // On a tie, the first key found scanning rows top to bottom wins.
                    if (longestKey == null || Convert.ToString(key.Text).Length > Convert.ToString(longestKey.Text).Length)
                        longestKey = key;
                }
            }

            // Returns -1 when there is no non-null key.
            if (longestKey == null)
                return -1;

            using (Graphics g = CreateGraphics())
            {
                // Measured against the key's own region in the current layout. CreateGraphics
                // needs the window handle.
                return longestKey.GetPreferredTextWidth(this, g, GetKeyboardKeyRegion(longestKey));
            }
        }
        /// <summary>
        /// Gets the number of <see cref="KeyboardKeys"/> in the keyboard <paramref name="row "/>
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public virtual int GetKeyboardKeysCount(int row)
        {
            // Returns -1 for a row index outside KeyboardKeys.
            if (row < 0 || row >= KeyboardKeys.Count || KeyboardKeys[row] == null)
            {
                return -1;
            }
            return KeyboardKeys[row].Count;
        }
        /// <summary>
        /// Gets the maximum number of <see cref="KeyboardKeys"/> in the keyboard and 
        /// the <paramref name="row "/> for which the maximum was found.
        /// </summary>
        /// <example> if the maximum keys are present in the second row, that index will be returned as the <paramref name="row "/>
        /// </example>
        /// <param name="row"></param>
        /// <returns></returns>
        public virtual int GetMaxKeyboardKeysCount(out int row)
        {
            int count = -1;
            int rowIndex = 0;
            row = -1;
            foreach (List<KeyboardKey> rows in KeyboardKeys)
            {
                // The strict comparison keeps the earliest row on ties. An empty row (count 0)
                // beats the initial -1, and null rows are skipped. With no rows, both results stay
                // -1.
                if (rows != null && rows.Count > count)
                {
                    row = rowIndex;
                    count = rows.Count;
                }
                rowIndex++;
            }
            return count;
        }
        #endregion Keyboard Get, Count

        #region Error Handling
        /// <summary>
        /// Raises an Exception <see cref= "ErrorOccurred"/> event if the parameter <paramref name= "ex "/> is not null.
        /// If the <see cref="ErrorOccurred"/> has no handlers(or not handled) the <paramref name="ex"/> is written to 
        /// Trace(<see cref="System.Diagnostics.Trace"/>) class.
        /// </summary>
        /// <param name="ex"></param>
        /// <seealso cref="System.Exception.ToString()"/>
        /// <seealso cref="AdvMessageBox.PrintExceptionRec(System.Exception)"/>
        /// <seealso cref="System.Diagnostics.Trace"/>
        protected virtual void OnErrorOccurred(Exception ex)
        {
            // A null exception is ignored.
            if (ex == null)
                return;

            try
            {
                // With a handler attached, the exception goes to that handler and nothing is
                // traced. If the handler itself throws, that second exception is traced instead.
                // Nothing is rethrown.
                if (ErrorOccurred != null)
                {
                    this.ErrorOccurred(this, new ErrorEventArgs(ex));
                }
                else
                {
                    Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
                }
            }
            catch (Exception exception)
            {
                Trace.WriteLine(AdvMessageBox.PrintExceptionRec(exception));
            }
        }
        #endregion Error Handling
        #region Keyboard Definition

        /// <summary>
        /// Populates the respective keyboard using the standard keyboard definition.
        /// </summary>
        /// <param name="kbType">Standard keyboard definition.</param>
        protected virtual void PopulateKeyboardKeys(KeyboardTypes kbType)
        {
            // Custom neither clears nor repaints. Rows a caller placed in KeyboardKeys survive the
            // switch, and the caller fills and repaints them.
            if (kbType == KeyboardTypes.Custom)
                return;

            // Every built-in type discards the current rows and rebuilds them in place. The list
            // object itself is kept.
            KeyboardKeys.Clear();

            List<KeyboardKey> row;

            switch (kbType)
            {
                // A 3 x 4 grid. "<" carries "{BACKSPACE}".
                case KeyboardTypes.NumericKeyPad:
                    //Build the numeric Keyboard using List 
                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("1"));
                    row.Add(new KeyboardKey("2"));
                    row.Add(new KeyboardKey("3"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("4"));
                    row.Add(new KeyboardKey("5"));
                    row.Add(new KeyboardKey("6"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("7"));
                    row.Add(new KeyboardKey("8"));
                    row.Add(new KeyboardKey("9"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("Clear"));
                    row.Add(new KeyboardKey("0"));
                    row.Add(new KeyboardKey("<", "{BACKSPACE}"));
                    KeyboardKeys.Add(row);
                    break;
                // A 3 x 5 grid with sign keys and a decimal point.
                case KeyboardTypes.NumericFloatKeyPad:
                    //Build the numeric Keyboard using List 
                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("1"));
                    row.Add(new KeyboardKey("2"));
                    row.Add(new KeyboardKey("3"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("4"));
                    row.Add(new KeyboardKey("5"));
                    row.Add(new KeyboardKey("6"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("7"));
                    row.Add(new KeyboardKey("8"));
                    row.Add(new KeyboardKey("9"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("+"));
                    row.Add(new KeyboardKey("0"));
                    row.Add(new KeyboardKey("-"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("Clear"));
                    row.Add(new KeyboardKey("."));
                    row.Add(new KeyboardKey("<", "{BACKSPACE}"));
                    KeyboardKeys.Add(row);
                    break;
                // One key per row over four rows, so each key spans the full width.
                case KeyboardTypes.DateKeyPad:
                    //Build the date keypad using List
                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("Blank"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("Yesterday"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("Today"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("Tomorrow"));
                    KeyboardKeys.Add(row);
                    break;
                case KeyboardTypes.PeriodKeyPad:
                case KeyboardTypes.Period4RowsKeyPad:
                    //build the period keypad using List
                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("Clear"));

                    // Formatting 11:00 and 23:00 with "tt" gives the current culture's AM and PM
                    // designators. The labels therefore follow the thread culture at the moment
                    // the pad is built. The date only needs a fixed morning hour and a fixed
                    // evening hour.
                    DateTime dt = new DateTime(2000, 1, 1, 11, 0, 0);
                    row.Add(new KeyboardKey(dt.ToString("tt")));

                    dt = new DateTime(2000, 1, 1, 23, 0, 0);
                    row.Add(new KeyboardKey(dt.ToString("tt")));
                    KeyboardKeys.Add(row);

                    if (kbType == KeyboardTypes.Period4RowsKeyPad)
                    {
                        // Three null rows make RowsCount 4, so the single AM/PM row takes a
                        // quarter of the height instead of all of it. Null rows are painted as
                        // background bands and are never hit as keys.
                        KeyboardKeys.Add(null);
                        KeyboardKeys.Add(null);
                        KeyboardKeys.Add(null);
                    }
                    break;
                case KeyboardTypes.QwertyBasicKeyPad:
                case KeyboardTypes.QwertyAdvancedKeyPad:
                case KeyboardTypes.QwertyURLBasicKeyPad:
                case KeyboardTypes.QwertyURLAdvancedKeyPad:
                    row = new List<KeyboardKey>();
                    // The braced forms ({%}, {^}, {(}, {)}, {+}, {~}, {{}, {}}) follow SendKeys
                    // syntax. In that syntax those characters are special and braces make them
                    // literal. "{BACKSPACE}" is the SendKeys code for that key. Characters such as
                    // !, @ and & need no braces there.
                    row.Add(new KeyboardKey("1", "1", "!", "!"));
                    row.Add(new KeyboardKey("2", "2", "@", "@"));
                    row.Add(new KeyboardKey("3", "3", "#", "#"));
                    row.Add(new KeyboardKey("4", "4", "$", "$"));
                    row.Add(new KeyboardKey("5", "5", "%", "{%}"));
                    row.Add(new KeyboardKey("6", "6", "^", "{^}"));
                    row.Add(new KeyboardKey("7", "7", "&", "&"));
                    row.Add(new KeyboardKey("8", "8", "*", "*"));
                    row.Add(new KeyboardKey("9", "9", "(", "{(}"));
                    row.Add(new KeyboardKey("0", "0", ")", "{)}"));
                    row.Add(new KeyboardKey("-", "-", "_", "_"));
                    row.Add(new KeyboardKey(".com", ".com", "+", "{+}"));
                    row.Add(new KeyboardKey("Back", "{BACKSPACE}"));
                    // If unmarked keys keep a WidthRatio of 1, every QWERTY row sums to 13.5. That
                    // is 12 + 1.5 here, 11 + 2.5 on the Caps Lock row, and 3 + 7 + 3.5 or 2 + 6 +
                    // 2 + 2 + 1.5 on the bottom row, so all rows end at the same right edge. A row
                    // raised above 13.5 becomes the widest and narrows every key.
                    row[row.Count - 1].WidthRatio = 1.5f;
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("q", "q", "Q", "Q"));
                    row.Add(new KeyboardKey("w", "w", "W", "W"));
                    row.Add(new KeyboardKey("e", "e", "E", "E"));
                    row.Add(new KeyboardKey("r", "r", "R", "R"));
                    row.Add(new KeyboardKey("t", "t", "T", "T"));
                    row.Add(new KeyboardKey("y", "y", "Y", "Y"));
                    row.Add(new KeyboardKey("u", "u", "U", "U"));
                    row.Add(new KeyboardKey("i", "i", "I", "I"));
                    row.Add(new KeyboardKey("o", "o", "O", "O"));
                    row.Add(new KeyboardKey("p", "p", "P", "P"));
                    row.Add(new KeyboardKey("[", "[", "{", "{{}"));
                    row.Add(new KeyboardKey("]", "]", "}", "{}}"));

                    // The advanced variants put Clear in the last cell of this row. The basic
                    // variants put a different key there, with the same 1.5 width.
                    if (kbType == KeyboardTypes.QwertyAdvancedKeyPad || kbType == KeyboardTypes.QwertyURLAdvancedKeyPad)
                    {
                        row.Add(new KeyboardKey("Clear"));
                    }
                    else
                    {
                        row.Add(new KeyboardKey(true));
                    }
                    row[row.Count - 1].WidthRatio = 1.5f;
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("a", "a", "A", "A"));
                    row.Add(new KeyboardKey("s", "s", "S", "S"));
                    row.Add(new KeyboardKey("d", "d", "D", "D"));
                    row.Add(new KeyboardKey("f", "f", "F", "F"));
                    row.Add(new KeyboardKey("g", "g", "G", "G"));
                    row.Add(new KeyboardKey("h", "h", "H", "H"));
                    row.Add(new KeyboardKey("j", "j", "J", "J"));
                    row.Add(new KeyboardKey("k", "k", "K", "K"));
                    row.Add(new KeyboardKey("l", "l", "L", "L"));

                    row.Add(new KeyboardKey(";", ";", ":", ":"));
                    row.Add(new KeyboardKey("'", "'", "\"", "\""));
                    row.Add(new KeyboardKey("@", "@", "~", "{~}"));
                    // Shift and Caps Lock carry an AdvancedKeyType. Pressing them toggles
                    // IsShiftPressed or IsCapsLockPressed through the KeyboardKeyDown setter
                    // instead of clearing modifiers.
                    row.Add(new KeyboardKey("Shift", "+", AdvancedKeyType.Shift));
                    row[row.Count - 1].WidthRatio = 1.5f;
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("z", "z", "Z", "Z"));
                    row.Add(new KeyboardKey("x", "x", "X", "X"));
                    row.Add(new KeyboardKey("c", "c", "C", "C"));
                    row.Add(new KeyboardKey("v", "v", "V", "V"));
                    row.Add(new KeyboardKey("b", "b", "B", "B"));
                    row.Add(new KeyboardKey("n", "n", "N", "N"));
                    row.Add(new KeyboardKey("m", "m", "M", "M"));
                    row.Add(new KeyboardKey(",", ",", "<", "<"));
                    row.Add(new KeyboardKey(".", ".", ">", ">"));
                    row.Add(new KeyboardKey("/", "/", "?", "?"));
                    row.Add(new KeyboardKey("\\", "\\", "|", "|"));
                    row.Add(new KeyboardKey("Caps Lock", "+", AdvancedKeyType.CapsLock));
                    row[row.Count - 1].WidthRatio = 2.5f;

                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    // Both URL variants build the same bottom row. They differ only in the last
                    // cell of row two.
                    if (kbType == KeyboardTypes.QwertyURLBasicKeyPad)
                    {
                        row.Add(new KeyboardKey(true));
                        row[row.Count - 1].WidthRatio = 2.0f;
                        row.Add(new KeyboardKey(" "));
                        row[row.Count - 1].WidthRatio = 6.0f;

                        row.Add(new KeyboardKey("http://", "http://", "https://", "https://"));
                        row[row.Count - 1].WidthRatio = 2.0f;
                        row.Add(new KeyboardKey("www.", "www."));
                        row[row.Count - 1].WidthRatio = 2.0f;
                        row.Add(new KeyboardKey(".com", ".com", ".org", ".org"));
                        row[row.Count - 1].WidthRatio = 1.5f;
                    }
                    else if (kbType == KeyboardTypes.QwertyURLAdvancedKeyPad)
                    {
                        row.Add(new KeyboardKey(true));
                        row[row.Count - 1].WidthRatio = 2.0f;
                        row.Add(new KeyboardKey(" "));
                        row[row.Count - 1].WidthRatio = 6.0f;

                        row.Add(new KeyboardKey("http://", "http://", "https://", "https://"));
                        row[row.Count - 1].WidthRatio = 2.0f;
                        row.Add(new KeyboardKey("www.", "www."));
                        row[row.Count - 1].WidthRatio = 2.0f;
                        row.Add(new KeyboardKey(".com", ".com", ".org", ".org"));
                        row[row.Count - 1].WidthRatio = 1.5f;
                    }
                    else
                    {
                        row.Add(new KeyboardKey(true));
                        row[row.Count - 1].WidthRatio = 3.0f;
                        row.Add(new KeyboardKey(" "));
                        row[row.Count - 1].WidthRatio = 7.0f;
                        row.Add(new KeyboardKey(true));
                        row[row.Count - 1].WidthRatio = 3.5f;
                    }

                    KeyboardKeys.Add(row);
                    break;
                case KeyboardTypes.HourMinuteKeyPad:
                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("1"));
                    row.Add(new KeyboardKey("2"));
                    row.Add(new KeyboardKey("3"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("4"));
                    row.Add(new KeyboardKey("5"));
                    row.Add(new KeyboardKey("6"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey("7"));
                    row.Add(new KeyboardKey("8"));
                    row.Add(new KeyboardKey("9"));
                    KeyboardKeys.Add(row);

                    row = new List<KeyboardKey>();
                    row.Add(new KeyboardKey(":"));
                    row.Add(new KeyboardKey("0"));
                    row.Add(new KeyboardKey("<", "{BACKSPACE}"));
                    KeyboardKeys.Add(row);
                    break;
            }

            //Invalidate the entire region
            Invalidate();
        }        
        #endregion                      

        #region KeyboardKey Get

        #region Style, Pressed State
        /// <summary>
        /// <para>Gets the <see cref="ButtonState"/> based on the <see cref="KeyboardKeyHover"/> and <see cref="KeyboardKeyDown"/>
        /// for the given <paramref name="kbKey"/> </para>
        /// </summary>
        /// <param name="kbKey"></param>
        /// <returns></returns>
        protected virtual ButtonState GetKeyboardKeyState(KeyboardKey kbKey)
        {
            // Keys are matched with ==. A null key is neither hot nor pressed.
            return GetKeyboardKeyState(kbKey, kbKey != null && kbKey == KeyboardKeyHover, kbKey != null && kbKey == KeyboardKeyDown);
        }
        /// <summary>
        /// <para>Gets the <see cref="ButtonState"/> based on the <paramref name="hover"/> and <paramref name="pushed"/> states and the <paramref name="kbKey"/> </para>
        /// </summary>
        /// <param name="kbKey"></param>
        /// <param name="hover"></param>
        /// <param name="pushed"></param>
        /// <returns></returns>
        protected virtual ButtonState GetKeyboardKeyState(KeyboardKey kbKey, bool hover, bool pushed)
        {
            if (kbKey == null)
            {
                return ButtonState.Normal;
            }

            try
            {
                // Raised on every paint of each key, before the state is chosen. A handler may
                // change the key's Style or Enabled, and the change applies to this paint. A
                // handler that invalidates the control schedules another paint each time. Handler
                // exceptions go to OnErrorOccurred and painting continues.
                if (PaintKeyboardKey != null)
                    PaintKeyboardKey(this, new KeyboardEventArgs(kbKey));
            }
            catch (Exception ex)
            {
                OnErrorOccurred(ex);
            }

            // The precedence is Disabled, then Pressed, then Hot, then Normal. A disabled key is
            // never shown pressed or hot.
            if (kbKey.Enabled == false)
                return ButtonState.Disabled;
            if (pushed)
                return ButtonState.Pressed;
            if (hover)
                return ButtonState.Hot;

            return ButtonState.Normal;
        }
        #endregion Style, Pressed State

        #region Paint
        /// <summary>
        /// Paints all the <see cref="KeyboardKeys"/>. This method also paints the <see cref="OnPaintEmptyRegion(Graphics, RectangleF)"/> for null keys.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);

                RectangleF rec;
                for (int row = 0; row < RowsCount; row++)
                {
                    // A null row is painted as one background band whatever the clip rectangle is.
                    // Null cells inside a row are handled the same way.
                    if (KeyboardKeys[row] == null)
                    {
                        rec = GetRowPaintRegion(row);
                        OnPaintEmptyRegion(e.Graphics, rec);
                        continue;
                    }
                    for (int col = 0; col < KeyboardKeys[row].Count; col++)
                    {
                        rec = GetKeyboardKeyRegion(row, col);
                        if (KeyboardKeys[row][col] == null)
                        {
                            OnPaintEmptyRegion(e.Graphics, rec);
                            continue;
                        }

                        // Only real keys outside the clip rectangle are skipped, which keeps
                        // single-key invalidations cheap.
                        if (rec.IntersectsWith(e.ClipRectangle))
                            OnPaintKeyboardKey(KeyboardKeys[row][col], e.Graphics, rec);
                    }
                }
            }
            catch (Exception ex)
            {
                OnErrorOccurred(ex);
            }
        }
        /// <summary>
        /// Paints the Empty key based on the given <paramref name="rec"/>. This paints the BackColor.
        /// </summary>
        /// <param name="g"></param>
        /// <param name="rec"></param>
        protected virtual void OnPaintEmptyRegion(Graphics g, RectangleF rec)
        {
            // Filled with BackColor, which may be the parent's color.
            if (g == null || rec.IsEmpty)
                return;

            using (Brush brush = new SolidBrush(BackColor))
            {
                g.FillRectangle(brush, rec);
            }
        }
        /// <summary>
        /// Paints entire empty spaces other than <see cref="KeyboardKeys"/> including <see cref="Padding"/>.
        /// </summary>
        /// <param name="g"></param>
        protected virtual void OnPaintEmptyRegion(Graphics g)
        {
            if (g == null)
                return;

            RectangleF rec;

            // Paints four strips covering Padding. The corners are filled twice.
            if (Padding.Top > 0)
            {
                rec = new RectangleF(0, 0, Width, Padding.Top);
                OnPaintEmptyRegion(g, rec);
            }

            if (Padding.Bottom > 0)
            {
                rec = new RectangleF(0, Height - Padding.Bottom, Width, Padding.Bottom);
                OnPaintEmptyRegion(g, rec);
            }

            if (Padding.Left > 0)
            {
                rec = new RectangleF(0, 0, Padding.Left, Height);
                OnPaintEmptyRegion(g, rec);
            }

            if (Padding.Right > 0)
            {
                rec = new RectangleF(Width - Padding.Right, 0, Padding.Right, Height);
                OnPaintEmptyRegion(g, rec);
            }
        }

        /// <summary>
        /// Wrapper method around <see cref="OnPaintKeyboardKey(KeyboardKey, Graphics)"/> that calculates <see cref="KeyboardKey"/> region (using <see cref="GetKeyboardKeyRegion(KeyboardKey)"/>)
        /// for the given <paramref name="kbKey"/> <see cref="GetKeyboardKeyRegion(KeyboardKey)"/>
        /// </summary>
        /// <param name="kbKey"></param>
        /// <param name="g"></param>
        protected virtual void OnPaintKeyboardKey(KeyboardKey kbKey, Graphics g)
        {
            if (kbKey == null)
            {
                return;
            }

            int row, col;
            GetKeyboardKeyLocation(kbKey, out row, out col);
            OnPaintKeyboardKey(kbKey, g, GetKeyboardKeyRegion(row, col));
        }
        /// <summary>
        /// Wrapper method around <see cref="OnPaintKeyboardKey(KeyboardKey, Graphics)"/> that calculates <see cref="KeyboardKey"/> region (using <see cref="GetKeyboardKeyRegion(KeyboardKey)"/>)
        /// for the given <paramref name="kbKey"/> <see cref="GetKeyboardKeyRegion(KeyboardKey)"/>
        /// but pints it to the given <paramref name="rectangle"/>
        /// </summary>
        /// <param name="kbKey"></param>
        /// <param name="g"></param>
        /// <param name="rectangle"></param>
        protected virtual void OnPaintKeyboardKey(KeyboardKey kbKey, Graphics g, RectangleF rectangle)
        {
            if (kbKey == null)
            {
                return;
            }

            OnPaintKeyboardKey(kbKey, g, rectangle, GetKeyboardKeyState(kbKey));
        }
        /// <summary>
        /// <para>Paints the <see cref="KeyboardKey"/> <paramref name="kbKey"/> in given <see cref="Graphics"/> <paramref name="g"/>, for the render <see cref="RectangleF"/> region</para>
        /// <paramref name="rectangle"/> for the given <see cref="ButtonState"/> paramref="btnState"/>.
        /// </summary>
        /// <param name="kbKey"></param>
        /// <param name="g"></param>
        /// <param name="rectangle"></param>
        /// <param name="btnState"></param>
        /// <returns></returns>
        protected virtual void OnPaintKeyboardKey(KeyboardKey kbKey, Graphics g, RectangleF rectangle, ButtonState btnState)
        {
            // Painting is skipped on a disposed control and for an empty rectangle, which is what
            // a key not in the grid produces.
            if (kbKey == null || g == null || IsDisposed == true || rectangle.IsEmpty == true)
            {
                return;
            }

            kbKey.Paint(this, g, rectangle, btnState);
        }
        #endregion Paint
        /// <summary>
        /// Wrapper method around <see cref="GetKeyboardKeyRegion(int, int)"/> for a given <see cref="KeyboardKey"/> <paramref name="kbKey"/>
        /// </summary>
        /// <param name="kbKey"></param>
        /// <returns></returns>
        protected virtual RectangleF GetKeyboardKeyRegion(KeyboardKey kbKey)
        {
            int row, col;
            GetKeyboardKeyLocation(kbKey, out row, out col);
            return GetKeyboardKeyRegion(row, col);
        }
        /// <summary>
        /// Gets the preferred <see cref="KeyboardKey"/> <see cref="SizeF"/> considering the <paramref name="keysRec"/>, <see cref="KeyboardKeys"/>,
        /// <see cref="RowsCount"/> and <see cref="KeyboardKey.WidthRatio"/>
        /// </summary>
        /// <returns></returns>
        protected virtual SizeF GetPreferredKeySize(RectangleF keysRec)
        {
            float current, max = 0.0f;
            foreach (List<KeyboardKey> row in KeyboardKeys)
            {
                if (row != null)
                {
                    current = 0.0f;
                    foreach (KeyboardKey key in row)
                    {
                        if (key == null)
                            current += 1;
                        else
                            current += key.WidthRatio;
                    }
                    if (current > max)
                        max = current;
                }
            }

            // Max stays 0 when there is no non-null row or no positive ratio sum. Callers treat
            // the empty size as "no key regions".
            if (max > 0)
            {
                // The unit key size is the width divided by the widest row's sum of WidthRatio,
                // with a null cell counting as 1. The height is divided by RowsCount, null rows
                // included. Example: a 540 x 200 key area whose widest row sums to 13.5, with 5
                // rows, gives 40 x 40.
                return new SizeF(keysRec.Width / max, keysRec.Height / RowsCount);
            }
            else
            {
                return SizeF.Empty;
            }
        }
        /// <summary>
        /// Gets the region of the <see cref="KeyboardKey"/> at [<paramref name="row"/>][<paramref name="col"/>].
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        protected virtual RectangleF GetKeyboardKeyRegion(int row, int col)
        {
            RectangleF keysRec = GetKeyboardKeysRegion();
            float left, top, width, height;

            // An out-of-range row or column, or a null row, gives an empty rectangle. Callers take
            // that to mean there is nothing to draw or invalidate.
            if (keysRec == RectangleF.Empty || row < 0 || (row >= KeyboardKeys.Count) || (col < 0) || (KeyboardKeys[row] == null) || (col >= KeyboardKeys[row].Count))
            {
                return RectangleF.Empty;
            }

            SizeF sizeF = GetPreferredKeySize(keysRec);            

            // Catches a non-positive key area, for example when Padding is larger than the
            // control. GetKeyboardKeysRegion can then return negative sizes, which do not equal
            // RectangleF.Empty.
            if (sizeF.Width <= 0 || sizeF.Height <= 0)
            {
                return RectangleF.Empty;
            }

            // Rows have equal height and are counted from the top. With top 10 and height 40, row
            // 2 starts at 90.
            top = keysRec.Top + row * sizeF.Height;
            height = sizeF.Height;
           
            left = keysRec.Left;
            
            // The left edge is the sum of the widths of the cells before col. Example: with unit
            // width 40 and preceding ratios 1 and 1.5, col 2 starts 100 to the right of
            // keysRec.Left.
            for (int i = 0; i < KeyboardKeys[row].Count && (i < col); i++)
            {
                if (KeyboardKeys[row][i] != null)
                    left += sizeF.Width * KeyboardKeys[row][i].WidthRatio;
                else
                    left += sizeF.Width;
            }
            
            if (KeyboardKeys[row][col] != null)
                width = sizeF.Width * KeyboardKeys[row][col].WidthRatio;
            else
                width = sizeF.Width;

            return new RectangleF(left, top, width, height);
        }
        /// <summary>
        /// For particular keyboard definition of rows and <paramref name="row"/> include null, this method 
        /// returns the preferred region for the row.
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        protected virtual RectangleF GetRowPaintRegion(int row)
        {
            RectangleF keysRec = GetKeyboardKeysRegion();
            float left, top, width, height;

            if (keysRec.IsEmpty || row < 0 || row >= KeyboardKeys.Count)
            {
                return RectangleF.Empty;
            }

            // A null row's band has the same height as a key row: the area height divided by
            // RowsCount.
            height = keysRec.Height / RowsCount;
            width = keysRec.Width;

            left = keysRec.Left;
            top = keysRec.Top + row * height;

            return new RectangleF(left, top, width, height);
        }
        /// <summary>
        /// Gets the <see cref="KeyboardKey"/> that is under the Mouse postion of the <see cref="KeyboardControl"/>
        /// </summary>
        /// <returns></returns>
        public virtual KeyboardKey GetHitLocation()
        {
            int row, col;
            // The current cursor position in client coordinates, used where no event location is
            // available, as in MouseEnter and MouseHover.
            return GetHitLocation(PointToClient(Control.MousePosition), out row, out col);
        }
        /// <summary>
        /// Gets the <see cref="KeyboardKey"/> that is in the <paramref name="location"/> of the used <see cref="KeyboardControl"/>
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public virtual KeyboardKey GetHitLocation(Point location)
        {
            int row, col;
            return GetHitLocation(new PointF(location.X, location.Y), out row, out col);
        }
        /// <summary>
        /// Gets the <see cref="KeyboardKey"/> that is in the <paramref name="location"/> of the used <see cref="KeyboardControl"/>
        /// </summary>
        /// <param name="location"></param>
        /// <returns></returns>
        public virtual KeyboardKey GetHitLocation(PointF location)
        {
            int row, col;
            return GetHitLocation(location, out row, out col);
        }
        /// <summary>
        /// <para>Gets the <see cref="KeyboardKey"/> that is under the Mouse postion of the used <see cref="KeyboardControl"/> along with the <paramref name="row"/> and <paramref name="col"/></para>
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public virtual KeyboardKey GetHitLocation(out int row, out int col)
        {
            return GetHitLocation(PointToClient(Control.MousePosition), out row, out col);
        }
        /// <summary>
        /// <para>Gets the <see cref="KeyboardKey"/> that is in the <paramref name="location"/> of the used <see cref="KeyboardControl"/> along with the <paramref name="row"/> and <paramref name="col"/></para>
        /// </summary>
        /// <param name="location"></param>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public virtual KeyboardKey GetHitLocation(PointF location, out int row, out int col)
        {
            row = col = -1;
            RectangleF keysRec = GetKeyboardKeysRegion();
            // Points in the Padding border hit nothing.
            if (keysRec.IsEmpty || !keysRec.Contains(location))
                return null;

            float left, widthRatio, width;
            int iRow;

            SizeF sizeF = GetPreferredKeySize(keysRec);            

            if (sizeF.Width <= 0 || sizeF.Height <= 0)
                return null;

            // The row index comes from the vertical offset. Example: y 95, top 10 and height 40
            // give floor(85 / 40) = 2, the third row.
            iRow = (int)Math.Floor((location.Y - keysRec.Top) / sizeF.Height);

            // Points inside a null row hit nothing.
            if (iRow < 0 || iRow >= KeyboardKeys.Count || KeyboardKeys[iRow] == null)
            {
                return null;
            }
            
            left = keysRec.Left;
            
            for (int i = 0; i < KeyboardKeys[iRow].Count; i++)
            {
                if (KeyboardKeys[iRow][i] != null)
                {
                    left += sizeF.Width * KeyboardKeys[iRow][i].WidthRatio;
                    widthRatio = sizeF.Width * KeyboardKeys[iRow][i].WidthRatio;
                }
                else
                {
                    left += sizeF.Width;
                    widthRatio = sizeF.Width;
                }

                // Here left holds the right edge of cell i, so the cell spans [left - width,
                // left). With unit 40 and ratios 1 and 1.5, the cells cover [0, 40) and [40, 100)
                // from the area's left edge. A point on a shared border belongs to the next cell.
                if (location.X >= (left - widthRatio) && (location.X < (left)))
                {
                    KeyboardKey kBKey = KeyboardKeys[iRow][i];
                    if (kBKey == null)
                    {
                        break;
                    }

                    // A point inside the cell but outside the region the key reports from
                    // GetDrawingRegion is not a hit. The loop stops there because cells do not
                    // overlap. GetKeyboardKeyRegion looks the key up again, so a key instance
                    // placed twice is measured at its first cell.
                    if (!kBKey.GetDrawingRegion(this, GetKeyboardKeyRegion(kBKey)).Contains(location))
                    {
                        break;
                    }

                    col = i;
                    row = iRow;

                    return kBKey;
                }
            }

            // Also reached for points right of the last cell in a row shorter than the widest one.
            return null;
        }
        /// <summary>
        /// Gets the <see cref="KeyboardKey"/> from <see cref="KeyboardKeys"/>[<paramref name="row"/>][<paramref name="col"/>]
        /// </summary>
        /// <param name="row"></param>
        /// <param name="col"></param>
        /// <returns></returns>
        public KeyboardKey GetKeyboardKey(int row, int col)
        {
            // An out-of-range index or a null row gives null, the same result as a null cell.
            if (row >= 0 && row < KeyboardKeys.Count && KeyboardKeys[row] != null && col >= 0 && col < KeyboardKeys[row].Count)
                return KeyboardKeys[row][col];
            return null;
        }
        /// <summary>
        /// <para>Gets the [row, col] or [<paramref name="iRow"/>][<paramref name="iCol"/>] for given a <see cref="KeyboardKey"/> <paramref name="kbKey"/>
        /// from the <see cref="KeyboardKeys"/> matrix.</para>
        /// </summary>
        /// <param name="kbKey"></param>
        /// <param name="iRow"></param>
        /// <param name="iCol"></param>
        public void GetKeyboardKeyLocation(KeyboardKey kbKey, out int iRow, out int iCol)
        {
            // Both stay -1 when kbKey is null or not in the grid. Otherwise the first cell for
            // which == holds is returned, scanning rows top to bottom.
            iRow = iCol = -1;
            if (kbKey == null)
                return;

            for (int iRw = 0; iRw < KeyboardKeys.Count; iRw++)
            {
                if (KeyboardKeys[iRw] != null)
                    for (int iCl = 0; iCl < KeyboardKeys[iRw].Count; iCl++)
                    {
                        if (kbKey == KeyboardKeys[iRw][iCl])
                        {
                            iRow = iRw;
                            iCol = iCl;
                            return;
                        }
                    }
            }
        }
        /// <summary>
        /// Gets the <see cref="RectangleF"/> of all <see cref="KeyboardKeys"/>. This region excludes the <see cref="Padding"/>.
        /// </summary>
        /// <returns></returns>
        protected RectangleF GetKeyboardKeysRegion()
        {
            // Returns the area inside Padding. Example: a 300 x 200 control with Padding 10 on
            // every side gives (10, 10, 280, 180). Width or height goes negative when Padding
            // exceeds the size.
            return new RectangleF(Padding.Left, Padding.Top, Width - Padding.Right - Padding.Left, Height - Padding.Bottom - Padding.Top);
        }
        #endregion KeyboardKey Get

        #region Events fire
        /// <summary>
        /// Handles the <see cref="MouseHover"/> event, raises the event <see cref="KeyboardKeyHover"/> and overwrites to be handled internally for UI control look and treatment.
        /// </summary>
        /// <param name="e"></param>
        /// <seealso cref="KeyboardKeyHover"/>
        protected override void OnMouseHover(EventArgs e)
        {
            base.OnMouseHover(e);

            try
            { KeyboardKeyHover = GetHitLocation(); }
            catch (Exception ex)
            { OnErrorOccurred(ex); }
        }
        /// <summary>
        /// Handles the <see cref="MouseEnter"/> event raises the event <see cref="KeyboardKeyHover"/>, overwrites to be handled internally for UI control look and treatment.
        /// </summary>
        /// <param name="e"></param>
        /// <seealso cref="KeyboardKeyHover"/>
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            try
            { KeyboardKeyHover = GetHitLocation(); }
            catch (Exception ex)
            { OnErrorOccurred(ex); }
        }
        /// <summary>
        /// Handles the <see cref="MouseMove"/> event and raises other events and triggers other methods for control UI
        /// look and treatment.
        /// </summary>
        /// <param name="e"></param>
        /// <seealso cref="KeyboardKeyHover"/>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            try
            { KeyboardKeyHover = GetHitLocation(e.Location); }
            catch (Exception ex)
            { OnErrorOccurred(ex); }
        }

        /// <summary>
        /// Handles the <see cref="MouseLeave"/> event, raises the event <see cref="KeyboardKeyHover"/> and resets <see cref="KeyboardKeyHover"/> and <see cref="KeyboardKeyDown"/>
        /// to <see langword="null"/>.
        /// </summary>
        /// <param name="e"></param>
        /// <seealso cref="KeyboardKeyHover"/>
        /// <seealso cref="KeyboardKeyDown"/>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            try
            {
                // Both are cleared on leave so that no key stays drawn hot or pressed. Clearing
                // the down key does not toggle any modifier.
                KeyboardKeyHover = null;
                KeyboardKeyDown = null;
            }
            catch (Exception ex)
            { OnErrorOccurred(ex); }
        }        
        /// <summary>
        /// Handles the <see cref="MouseUp"/> event, raises the <see cref="KeyboardKeyDown"/> event and resets the key <see cref="KeyboardKeyDown"/> to <see langword="null"/>.
        /// </summary>
        /// <param name="e"></param>
        /// <seealso cref="KeyboardKeyDown"/>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            try
            {
                // The release raises no event because null keys are not reported. The next press
                // of the same key then counts as a new click.
                KeyboardKeyDown = null;
            }
            catch (Exception ex)
            { OnErrorOccurred(ex); }
        }
        /// <summary>
        /// Handles the <see cref="MouseDown"/> event, triggers events like <see cref="KeyboardKeyClick"/>, <see cref="KeyboardKeyDown"/>
        /// methods and other listeners for control UI look and treatment.
        /// </summary>
        /// <param name="e"></param>
        /// <seealso cref="KeyboardKeyClick"/>
        /// <seealso cref="KeyboardKeyDown"/>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            try
            {
                KeyboardKey kbKey = GetHitLocation(e.Location);

                try
                {
                    // A key still recorded as down, with no MouseUp or MouseLeave since, gets no
                    // second click. A press outside any key gives null, which OnKeyboardKeyClick
                    // ignores.
                    if (kbKey != KeyboardKeyDown)
                        OnKeyboardKeyClick(kbKey);
                }
                catch (Exception ex)
                { OnErrorOccurred(ex); }

                // KeyboardKeyDown is set only after the click has been raised. KeyboardKeyClick
                // handlers therefore see Shift, Alt and Control as they were before this press.
                // The assignment then toggles a modifier key, or clears the one-shot modifiers for
                // a non-empty Normal key. If the two steps were swapped, a shifted letter would
                // arrive with Shift already cleared.
                KeyboardKeyDown = kbKey;                
            }
            catch (Exception ex)
            { OnErrorOccurred(ex); }
        }
        /// <summary>
        /// Handles the <see cref="SizeChanged"/> event, raises the <see cref="Invalidate()"/> event to perform resizing and other UI specific Invalidate actions.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);

            try
            {
                // Key rectangles scale with the control size, so the whole control is repainted.
                Invalidate(false);
            }
            catch (Exception ex)
            { OnErrorOccurred(ex); }
        }
        #endregion Events fire

        #region Dispose
        /// <summary>
        /// Dispose of all the resources used for the control.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }        
        #endregion Dispose

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "KeyboardControl";
            this.ResumeLayout(false);
        }
        #endregion Component Designer generated code
    }
}
