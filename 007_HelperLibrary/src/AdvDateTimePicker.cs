using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using HelperLibrary.Keyboard;

namespace HelperLibrary
{
  /// <summary>
  /// Designers and property grids open on the ValueChanged event and the Value property by default.
  /// </summary>
  [DefaultEvent("ValueChanged"), DefaultProperty("Value")]
  public class AdvDateTimePicker : UserControl, ISupportInitialize
  {
    /// <summary>
    /// Identifies one editable slot in the row; None stands for the null checkbox rather than a
    /// text box, as GetCorrespondingControl maps it to chk.
    /// </summary>
    public enum DateTimeParts
    {
      None,
      Year,
      Month,
      Day,
      Hour,
      Minute,
      Second,
      Period,
    }

    /// <summary>
    /// Chooses which culture patterns GetFullFormat combines; every member except Custom maps to
    /// the current culture's short or long date and time patterns, and Custom reads CustomFormat.
    /// The format field starts at the first member, ShortDateLongTime.
    /// </summary>
    public enum DateTimePickerFormat
    {
      ShortDateLongTime,
      LongDateShortTime,
      LongDateTime,
      ShortDateTime,
      LongDate,
      ShortDate,
      LongTime,
      ShortTime,
      Custom,
    }

    /// <summary>
    /// Carries one candidate drop-down entry to FormattingDropDownText handlers. Handlers may
    /// rewrite Text, but the part and the value the entry stands for can only be set by the
    /// constructor or a subclass, so matching list entries by value is unaffected by renaming.
    /// </summary>
    public class FormattingDropDownTextEventArgs : EventArgs
    {
      private DateTimeParts dateTimePart;
      private string text = string.Empty;
      private int? correspondingValue;

      public int? CorrespondingValue
      {
        get
        {
          return correspondingValue;
        }
        protected set
        {
          correspondingValue = value;
        }
      }

      public string Text
      {
        get
        {
          return text;
        }
        set
        {
          // Null is turned into an empty string, so readers of Text never see null.
          if (value == null)
            value = string.Empty;
          text = value;
        }
      }

      public DateTimeParts DateTimePart
      {
        get
        {
          return dateTimePart;
        }
        protected set
        {
          dateTimePart = value;
        }
      }

      public FormattingDropDownTextEventArgs()
        : base()
      {
      }

      public FormattingDropDownTextEventArgs(DateTimeParts dateTimePart, string text, int? correspondingValue)
      {
        DateTimePart = dateTimePart;
        Text = text;
        CorrespondingValue = correspondingValue;
      }
    }

    /// <summary>
    /// Passed to PaintLabel handlers for each label above a part. A handler can restyle the text,
    /// font, colors or rectangle and either draw the label itself and set Handled, or leave Handled
    /// false so OnPaintLabel calls PaintLabel() with the possibly changed values.
    /// </summary>
    public class PaintLabelEventArgs : EventArgs
    {
      private DateTimeParts dateTimePart;
      private Graphics graphics;
      private string text = string.Empty;
      private Font font;
      private StringFormat stringFormat;
      private RectangleF rectangle;
      private Color foreColor;
      private Color backColor;
      private bool handled;

      public bool Handled
      {
        get
        {
          return handled;
        }
        set
        {
          handled = value;
        }
      }

      public Color ForeColor
      {
        get
        {
          return foreColor;
        }
        set
        {
          foreColor = value;
        }
      }

      public Color BackColor
      {
        get
        {
          return backColor;
        }
        set
        {
          backColor = value;
        }
      }

      public RectangleF Rectangle
      {
        get
        {
          return rectangle;
        }
        set
        {
          rectangle = value;
        }
      }

      public StringFormat StringFormat
      {
        get
        {
          return stringFormat;
        }
        set
        {
          stringFormat = value;
        }
      }

      public Font Font
      {
        get
        {
          return font;
        }
        set
        {
          font = value;
        }
      }

      public Graphics Graphics
      {
        get
        {
          return graphics;
        }
        protected set
        {
          graphics = value;
        }
      }

      public string Text
      {
        get
        {
          return text;
        }
        set
        {
          if (value == null)
            value = string.Empty;
          text = value;
        }
      }

      public DateTimeParts DateTimePart
      {
        get
        {
          return dateTimePart;
        }
        protected set
        {
          dateTimePart = value;
        }
      }

      public PaintLabelEventArgs(Graphics g, DateTimeParts dtPart, string text, Font font, Color foreColor, Color backColor, RectangleF rectangle, StringFormat stringFormat)
        : base()
      {
        Graphics = g;
        DateTimePart = dtPart;
        Text = text;
        Font = font;
        ForeColor = foreColor;
        BackColor = backColor;
        Rectangle = rectangle;
        StringFormat = stringFormat;
      }

      /// <summary>
      /// Default label drawing: shrinks the target rectangle to the measured text, fills that box
      /// with BackColor and draws the text over it with ForeColor.
      /// </summary>
      public void PaintLabel()
      {
        // Nothing is drawn without a surface or with an empty region; empty text or a null font
        // also skip the drawing below.
        if (Graphics == null || Rectangle == RectangleF.Empty)
          return;

        if (!string.IsNullOrEmpty(Text) && Font != null)
        {
          // Works on a copy, so the Rectangle property keeps the full region a handler may still
          // read.
          RectangleF rect = new RectangleF(Rectangle.Location, Rectangle.Size);
          SizeF preferredTextSize = Graphics.MeasureString(Text, Font, rect.Size, StringFormat);
          if (preferredTextSize.Width < rect.Width)
          {
            // Centers horizontally: in a region 60 wide, text measuring 40 wide starts 10 pixels
            // in and the box is 40 wide.
            rect.X += (rect.Width - preferredTextSize.Width) / 2;
            rect.Width = preferredTextSize.Width;
          }
          if (preferredTextSize.Height < rect.Height)
          {
            // Shorter text is pushed to the bottom of the region and then 3 more pixels down, next
            // to the text box row below; text as tall as the region is only offset by 3.
            rect.Y += (rect.Height - preferredTextSize.Height) + 3;
            rect.Height = preferredTextSize.Height;
          }
          else
            rect.Y += 3;

          // Brushes are created for this one call and disposed immediately after use.
          using (Brush brushBack = new SolidBrush(BackColor))
            Graphics.FillRectangle(brushBack, rect.X, rect.Y, rect.Width, rect.Height);

          using (Brush brushFore = new SolidBrush(ForeColor))
            Graphics.DrawString(Text, Font, brushFore, rect, StringFormat);
        }
      }
    }

    /// <summary>
    /// Lets FormattingDateTimePart handlers see which part is being colored, whether it is selected
    /// or unparsable, and override its fore and back colors. OnFormattingDateTimePart then applies
    /// any color that is not Empty (and, for text boxes, not Transparent).
    /// </summary>
    public class FormattingDateTimePartEventArgs : EventArgs
    {
      private Color backColor = Color.Empty;
      private Color foreColor = Color.Empty;
      private bool selected;
      private bool hasError;
      private DateTimeParts dateTimePart;

      public DateTimeParts DateTimePart
      {
        get
        {
          return dateTimePart;
        }
        protected set
        {
          dateTimePart = value;
        }
      }

      public bool HasError
      {
        get
        {
          return hasError;
        }
        protected set
        {
          hasError = value;
        }
      }

      public bool Selected
      {
        get
        {
          return selected;
        }
        protected set
        {
          selected = value;
        }
      }

      public Color ForeColor
      {
        get
        {
          return foreColor;
        }
        set
        {
          foreColor = value;
        }
      }

      public Color BackColor
      {
        get
        {
          return backColor;
        }
        set
        {
          backColor = value;
        }
      }

      public FormattingDateTimePartEventArgs()
      {
      }

      public FormattingDateTimePartEventArgs(DateTimeParts dateTimePart, bool selected, bool hasError, Color foreColor, Color backColor)
      {
        DateTimePart = dateTimePart;
        Selected = selected;
        HasError = hasError;
        ForeColor = foreColor;
        BackColor = backColor;
      }
    }

    /// <summary>
    /// Designer container, disposed in Dispose(bool) when it exists.
    /// </summary>
    private IContainer components;

    /// <summary>
    /// The null checkbox; the Value setter keeps its Checked state in line with whether a date is
    /// present, and chk_CheckedChanged feeds user clicks back into Value.
    /// </summary>
    protected CheckBox chk;
    public TextBox txtMonth;
    public TextBox txtDay;
    public TextBox txtYear;
    protected TextBox txtMinute;
    protected TextBox txtHour;
    protected TextBox txtPeriod;
    /// <summary>
    /// Row that hosts the checkbox and the visible text boxes in format order; whether a box is in
    /// its Controls is how the rest of the code tells if a part is shown.
    /// </summary>
    protected HelperLibrary.AdvControls.AdvFlowLayoutPanel flpDateTime;
    protected TextBox txtSecond;
    /// <summary>
    /// Drop-down list of candidate values for the selected part; entries are matched by their Tag
    /// against part values.
    /// </summary>
    protected ListBox lbDateTimeList;
    protected KeyboardControl keyboardControlNumeric;
    /// <summary>
    /// Drop-down area below the row that holds the list and both keypads side by side.
    /// </summary>
    protected HelperLibrary.AdvControls.AdvFlowLayoutPanel flpDrowDown;
    protected KeyboardControl keyboardControlDate;

    /// <summary>
    /// Only read when Format is Custom; see GetFullFormat.
    /// </summary>
    private string customFormat = string.Empty;
    private string labelYearText = "Year";
    private string labelMonthText = "Month";
    private string labelDayText = "Day";
    private string labelHourText = "Hour";
    private string labelMinuteText = "Minute";
    private string labelSecondText = "Second";
    private string labelPeriodText = "Period";

    /// <summary>
    /// Height the drop-down area takes when shown. It is captured in the constructor and whenever
    /// the drop-down is resized outside ValidateLayout while shown, and AutoResizeControl uses it
    /// to grow the control back.
    /// </summary>
    private int dropDownExpandedHeight;
    /// <summary>
    /// Nesting depth of SuspendLayout calls; while above zero, ValidateLayout,
    /// ResizeControlsEssential and AutoResizeControl return at once.
    /// </summary>
    private int suspendLayoutCount;
    /// <summary>
    /// The Year list spans this many years on each side of the current year, further cut to the
    /// MinDate and MaxDate years, so it holds at most 231 entries.
    /// </summary>
    private int halfNumOfYears = 115;
    /// <summary>
    /// Step of the minute list and of Up/Down in the minute box; IncrementMinutesBy keeps it within
    /// 1..30.
    /// </summary>
    private int incrementMinutesBy = 1;
    /// <summary>
    /// Left margin in pixels put before the hour box when it is not first in the row, setting the
    /// time boxes apart from the date boxes.
    /// </summary>
    private int datetimeSeparatorLength = 4;

    private bool allowNull = true;
    private bool showCheckBox;
    private bool showDropDown = true;
    /// <summary>
    /// Re-entry guard for ValidateLayout, which sets SelectedDateTimePart and so can reach layout
    /// code again; it also keeps flpDropDown_SizeChanged from recording heights set during
    /// validation.
    /// </summary>
    private bool isValidatingLayout;
    private bool enableDateTimeList = true;
    private bool enableNumericKeyPad = true;
    private bool enableDateKeyPad = true;
    private bool autoResize = true;
    private bool showLabels = true;
    /// <summary>
    /// True while code moves the list selection, so lbDateTimeList_SelectedIndexChanged does not
    /// treat the change as a user pick and write it back to a box.
    /// </summary>
    private bool isSelectingDropDownItem;
    /// <summary>
    /// True while SetControlDateTimePart writes a box, so the resulting TextChanged does not run
    /// validation against text the control produced itself.
    /// </summary>
    private bool isSettingControlDateTimePart;
    /// <summary>
    /// Keeps OnValidatingDateTimePart from recursing when it changes box text or Value itself.
    /// </summary>
    private bool isOnValidatingDateTimePart;

    /// <summary>
    /// Backing store for Value; null means no date, shown as empty boxes and an unchecked checkbox.
    /// </summary>
    private DateTime? value;
    /// <summary>
    /// Most recent non-null Value, restored when the checkbox is checked again after being cleared;
    /// until a date is assigned it holds DateTime's default.
    /// </summary>
    private DateTime lastValue;
    private DateTime minDate = DateTime.MinValue;
    private DateTime maxDate = DateTime.MaxValue;
    /// <summary>
    /// Starts at Month; the property setter redirects to the first available part when the format
    /// does not show the requested one.
    /// </summary>
    private DateTimeParts selectedDateTimePart = DateTimeParts.Month;
    private DateTimePickerFormat format;

    private Color selectedDateTimePartBackColor = Color.FromArgb(255, 255, 128);
    private Color defaultDateTimePartBackColor = SystemColors.Window;
    private Color labelForeColor = SystemColors.HotTrack;
    private Color labelBackColor = Color.Transparent;
    private Color errorColor = Color.Red;

    /// <summary>
    /// The checkbox and all seven text boxes regardless of format, for work that must reach every
    /// box (fonts, widths, text reset); filled in the constructor after InitializeComponent.
    /// </summary>
    private List<Control> allDateTimeControls = new List<Control>();
    /// <summary>
    /// Label font; disposed with the control unless it is a system font.
    /// </summary>
    private Font labelFont = new Font("Tahoma", 7);

    /// <summary>
    /// Box that last received select-all handling on enter or click; a further click in the same
    /// box leaves the caret where the user put it.
    /// </summary>
    private TextBox lastClickedTextBox;

    /// <summary>
    /// Calendar used to expand one- and two-digit years to four digits; the constructor sets a
    /// GregorianCalendar, and with a null calendar short years stay as typed.
    /// </summary>
    private Calendar currentCalendar;

    [Category("Appearance")]
    public event EventHandler SelectedDateTimePartBackColorChanged;

    [Category("Appearance")]
    public event EventHandler AutoResizeChanged;

    [Category("Appearance")]
    public event EventHandler ShowDropDownChanged;

    [Category("Appearance")]
    public event EventHandler ShowLabelsChanged;

    [Category("Appearance")]
    public event EventHandler LabelFontChanged;

    [Category("Appearance")]
    public event EventHandler LabelColorChanged;

    [Category("Appearance")]
    public event EventHandler EnableDateTimeListChanged;

    [Category("Appearance")]
    public event EventHandler EnableNumericKeyPadChanged;

    [Category("Appearance")]
    public event EventHandler EnableDatePadChanged;

    [Category("Appearance")]
    public event EventHandler ShowCheckBoxChanged;

    [Category("Appearance")]
    public event EventHandler LabelDateTimeTextChanged;

    [Category("Appearance")]
    public event EventHandler<FormattingDropDownTextEventArgs> FormattingDropDownText;

    [Category("Appearance")]
    public event EventHandler<FormattingDateTimePartEventArgs> FormattingDateTimePart;

    [Category("Appearance")]
    public event EventHandler<PaintLabelEventArgs> PaintLabel;

    [Category("Behavior")]
    public event EventHandler SelectedDateTimePartChanged;

    [Category("Behavior")]
    public event EventHandler IncrementMinutesByChanged;

    [Category("Behavior")]
    public event EventHandler MinValueChanged;

    [Category("Behavior")]
    public event EventHandler MaxValueChanged;

    [Category("Behavior")]
    public event EventHandler FormatChanged;

    [Category("Behavior")]
    public event EventHandler CustomFormatChanged;

    [Category("Behavior")]
    public event EventHandler AllowNullChanged;

    [Category("Behavior")]
    public event EventHandler ValueChanged;
    [Category("Behavior"), Browsable(true)]
    public event EventHandler<ErrorEventArgs> ErrorOccurred;

    [Browsable(false)]
    public Calendar CurrentCalendar
    {
      get
      {
        return currentCalendar;
      }
      set
      {
        currentCalendar = value;
      }
    }

    /// <summary>
    /// Each label text setter relayouts and raises LabelDateTimeTextChanged only on a real change;
    /// an exception from an event handler is passed to OnErrorOccurred instead of leaving the
    /// setter, a pattern the other property setters share.
    /// </summary>
    [Category("Appearance"), Description("Gets or sets the year label text."), DefaultValue("Year")]
    public string LabelYearText
    {
      get
      {
        return labelYearText;
      }
      set
      {
        if (labelYearText != value)
        {
          labelYearText = value;

          // ValidateLayout ends with Invalidate(true), which repaints the label strip with the new
          // text.
          ValidateLayout();

          try
          {
            OnLabelDateTimeTextChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets the month label text."), DefaultValue("Month")]
    public string LabelMonthText
    {
      get
      {
        return labelMonthText;
      }
      set
      {
        if (labelMonthText != value)
        {
          labelMonthText = value;

          ValidateLayout();

          try
          {
            OnLabelDateTimeTextChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets the day label text."), DefaultValue("Day")]
    public string LabelDayText
    {
      get
      {
        return labelDayText;
      }
      set
      {
        if (labelDayText != value)
        {
          labelDayText = value;

          ValidateLayout();

          try
          {
            OnLabelDateTimeTextChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets the hour label text."), DefaultValue("Hour")]
    public string LabelHourText
    {
      get
      {
        return labelHourText;
      }
      set
      {
        if (labelHourText != value)
        {
          labelHourText = value;

          ValidateLayout();

          try
          {
            OnLabelDateTimeTextChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets the minute label text."), DefaultValue("Minute")]
    public string LabelMinuteText
    {
      get
      {
        return labelMinuteText;
      }
      set
      {
        if (labelMinuteText != value)
        {
          labelMinuteText = value;

          ValidateLayout();

          try
          {
            OnLabelDateTimeTextChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets the second label text."), DefaultValue("Second")]
    public string LabelSecondText
    {
      get
      {
        return labelSecondText;
      }
      set
      {
        if (labelSecondText != value)
        {
          labelSecondText = value;

          ValidateLayout();

          try
          {
            OnLabelDateTimeTextChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets the period label text."), DefaultValue("Period")]
    public string LabelPeriodText
    {
      get
      {
        return labelPeriodText;
      }
      set
      {
        if (labelPeriodText != value)
        {
          labelPeriodText = value;

          ValidateLayout();

          try
          {
            OnLabelDateTimeTextChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    /// <summary>
    /// Used as the foreground of a box whose text cannot be parsed; the setter does not recolor
    /// anything, so it shows on the next formatting pass.
    /// </summary>
    [Category("Appearance"), Description("Gets or sets the forecolor of the textboxes when they are not valid."), DefaultValue(typeof(Color), "Red")]
    public Color ErrorColor
    {
      get
      {
        return errorColor;
      }
      set
      {
        errorColor = value;
      }
    }

    /// <summary>
    /// Background of parts that are not selected; like ErrorColor, the setter does not recolor the
    /// boxes until the next formatting pass.
    /// </summary>
    [Category("Appearance"), Description("Gets or sets the backcolor of the textboxes when they are not valid."), DefaultValue(typeof(Color), "Window")]
    public Color DefaultDateTimePartBackColor
    {
      get
      {
        return defaultDateTimePartBackColor;
      }
      set
      {
        defaultDateTimePartBackColor = value;
      }
    }

    [Category("Appearance"), Description("Gets or sets the backcolor of the selected datetime part."), DefaultValue(typeof(Color), "255, 255, 128")]
    public Color SelectedDateTimePartBackColor
    {
      get
      {
        return selectedDateTimePartBackColor;
      }
      set
      {
        if (selectedDateTimePartBackColor != value)
        {
          selectedDateTimePartBackColor = value;

          // Recolors every part at once so the selected box shows the new color.
          ValidateDateTimePartFormat();

          try
          {
            OnSelectedDateTimePartBackColorChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets a value indicating whether the control should automatically resized to the preferred size."), DefaultValue(true)]
    public virtual bool AutoResize
    {
      get
      {
        return autoResize;
      }
      set
      {
        if (autoResize != value)
        {
          autoResize = value;

          // Turning AutoResize on refits immediately; turning it off keeps the current size.
          if (AutoResize)
            AutoResizeControl();

          try
          {
            OnAutoResizeChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets a value indicating whether a drop down is displayed to the bottom of the control."), DefaultValue(true)]
    public virtual bool ShowDropDown
    {
      get
      {
        return showDropDown;
      }
      set
      {
        if (showDropDown != value)
        {
          showDropDown = value;

          ValidateLayout();

          try
          {
            OnShowDropDownChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets a value indicating whether a date pad is displayed."), DefaultValue(true)]
    public bool EnableDateKeyPad
    {
      get
      {
        return enableDateKeyPad;
      }
      set
      {
        if (enableDateKeyPad != value)
        {
          enableDateKeyPad = value;

          // Only visibility and drop-down sizes change here; the text box row is unaffected, so
          // the full layout is not rebuilt.
          keyboardControlDate.Visible = EnableDateKeyPad;

          ResizeControlsEssential();

          try
          {
            OnEnableDatePadChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets a value indicating whether a numeric pad is displayed."), DefaultValue(true)]
    public bool EnableNumericKeyPad
    {
      get
      {
        return enableNumericKeyPad;
      }
      set
      {
        if (enableNumericKeyPad != value)
        {
          enableNumericKeyPad = value;

          keyboardControlNumeric.Visible = EnableNumericKeyPad;

          // The numeric pad's key set depends on whether the numeric pad is enabled, so its type
          // is re-evaluated after the visibility change.
          FlipNumericPeriodKeyPad();

          ResizeControlsEssential();

          try
          {
            OnEnableNumericKeyPadChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets a value indicating whether a date/time list is displayed."), DefaultValue(true)]
    public bool EnableDateTimeList
    {
      get
      {
        return enableDateTimeList;
      }
      set
      {
        if (enableDateTimeList != value)
        {
          enableDateTimeList = value;

          lbDateTimeList.Visible = EnableDateTimeList;

          // With the list hidden while Period is selected, the numeric pad switches to its period
          // keys, so its type is re-evaluated.
          FlipNumericPeriodKeyPad();

          ResizeControlsEssential();

          try
          {
            OnEnableDateTimeListChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets a value indicating whether the datetime labels should appear above each datetime part."), DefaultValue(true)]
    public bool ShowLabels
    {
      get
      {
        return showLabels;
      }
      set
      {
        if (showLabels != value)
        {
          showLabels = value;

          ValidateLayout();

          try
          {
            OnShowLabelsChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Appearance"), Description("Gets or sets a value indicating whether the checkbox is visible."), DefaultValue(false)]
    public virtual bool ShowCheckBox
    {
      get
      {
        return showCheckBox;
      }
      set
      {
        if (showCheckBox != value)
        {
          showCheckBox = value;

          ValidateLayout();

          try
          {
            OnShowCheckBoxChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    /// <summary>
    /// Hides the base Font so one assignment restyles the list, checkbox, every text box and both
    /// keypads as well as the control itself.
    /// </summary>
    [DefaultValue(typeof(Font), "Tahoma, 8pt")]
    public new Font Font
    {
      get
      {
        return base.Font;
      }
      set
      {
        // Boxes the current format hides are not in flpDateTime; they are added for the duration
        // of the font assignment and removed afterwards, so the row ends with exactly the controls
        // it had before.
        List<Control> backup = new List<Control>();
        foreach (Control c in allDateTimeControls)
        {
          if (!flpDateTime.Controls.Contains(c))
          {
            backup.Add(c);
            flpDateTime.Controls.Add(c);
          }
        }

        lbDateTimeList.Font = chk.Font = txtPeriod.Font = txtSecond.Font = txtMinute.Font = txtHour.Font = txtDay.Font = txtMonth.Font = txtYear.Font = keyboardControlNumeric.Font = keyboardControlDate.Font = base.Font = value;

        foreach (Control c in backup)
          flpDateTime.Controls.Remove(c);
        // A new font changes text box heights, so the control is refitted.
        if (AutoResize)
          AutoResizeControl();
        backup.Clear();
        backup = null;
      }
    }

    [DefaultValue(typeof(Font), "Tahoma, 7pt"), Description("Gets or sets the date/time label font style.")]
    public Font LabelFont
    {
      get
      {
        return labelFont;
      }
      set
      {
        // Changes are ignored while labelFont is null, as it is after disposal.
        if (labelFont != null && labelFont != value)
        {
          labelFont = value;

          ValidateLayout();

          try
          {
            OnLabelFontChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [DefaultValue(typeof(Color), "HotTrack"), Description("Gets or sets the date/time label forecolor.")]
    public Color LabelForeColor
    {
      get
      {
        return labelForeColor;
      }
      set
      {
        if (labelForeColor != value)
        {
          labelForeColor = value;

          ValidateLayout();

          try
          {
            // LabelForeColor and LabelBackColor share the one LabelColorChanged event and raise it
            // inline.
            if (LabelColorChanged != null)
              LabelColorChanged(this, EventArgs.Empty);
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [DefaultValue(typeof(Color), "Transparent"), Description("Gets or sets the date/time label backcolor.")]
    public Color LabelBackColor
    {
      get
      {
        return labelBackColor;
      }
      set
      {
        if (labelBackColor != value)
        {
          labelBackColor = value;

          ValidateLayout();

          try
          {
            if (LabelColorChanged != null)
              LabelColorChanged(this, EventArgs.Empty);
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Behavior"), Description("Get or sets a value indicating how the control should increment the minutes, the default value is 1."), DefaultValue(1)]
    public virtual int IncrementMinutesBy
    {
      get
      {
        return incrementMinutesBy;
      }
      set
      {
        // Values are clamped, not rejected: 0 becomes 1 and 45 becomes 30.
        if (value < 1)
          value = 1;
        else if (value > 30)
          value = 30;

        if (incrementMinutesBy != value)
        {
          incrementMinutesBy = value;

          // Only the minute list depends on the step, so the list is rebuilt only when it is the
          // one on display.
          if (SelectedDateTimePart == DateTimeParts.Minute)
            PopulateDropDownList();

          ValidateLayout();

          try
          {
            OnIncrementMinutesByChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Behavior"), Description("Gets or sets the selected date/time part."), DefaultValue(typeof(DateTimeParts), "Month")]
    public virtual DateTimeParts SelectedDateTimePart
    {
      get
      {
        return selectedDateTimePart;
      }
      set
      {
        // A part the format does not show is replaced by the first part ParseFormat yields, which
        // is the checkbox slot when the checkbox is in the row; with no parts at all the requested
        // value is kept.
        Dictionary<DateTimeParts, string> availDTParts = ParseFormat();

        if (!availDTParts.ContainsKey(value))
        {
          foreach (KeyValuePair<DateTimeParts, string> dtPart in availDTParts)
          {
            value = dtPart.Key;
            break;
          }
        }
        if (selectedDateTimePart != value)
        {
          selectedDateTimePart = value;

          // Order matters: focus moves first so the box is active, then the list is filled for the
          // new part, colors mark the new selection, and the numeric pad's type follows the part.
          AfterSelectingDateTimePart();

          PopulateDropDownList();

          ValidateDateTimePartFormat();

          FlipNumericPeriodKeyPad();

          // Invalidates the whole label strip, a quarter taller than its region, so the underline
          // moves from the old label to the new one.
          RectangleF? rect = GetLabelPaintRegion();
          if (rect.HasValue)
            Invalidate(new Rectangle(
              (int)Math.Floor(rect.Value.X),
              (int)Math.Floor(rect.Value.Y),
              (int)Math.Ceiling(rect.Value.Width),
              (int)Math.Ceiling(rect.Value.Height * 1.25)), false);

          try
          {
            OnSelectedDateTimePartChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Behavior"), Description("Gets or sets the maximum date and time that can be selected in the control.")]
    public virtual DateTime MaxDate
    {
      get
      {
        return maxDate;
      }
      set
      {
        // A maximum earlier than MinDate is ignored without an error. When accepted, a Value above
        // it is pulled down first, so ValueChanged fires before MaxValueChanged.
        if (maxDate != value && value >= MinDate)
        {
          maxDate = value;

          if (Value.HasValue)
            if (Value.Value > MaxDate)
              Value = MaxDate;

          try
          {
            OnMaxValueChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Behavior"), Description("Gets or sets the minimum date and time that can be selected in the control.")]
    public virtual DateTime MinDate
    {
      get
      {
        return minDate;
      }
      set
      {
        // A minimum later than MaxDate is ignored without an error; when accepted, a Value below
        // it is raised, firing ValueChanged before MinValueChanged.
        if (minDate != value && value <= MaxDate)
        {
          minDate = value;

          if (Value.HasValue)
            if (Value.Value < MinDate)
              Value = MinDate;

          try
          {
            OnMinValueChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    /// <summary>
    /// The format decides which parts exist and in what order, so changing it rebuilds the row.
    /// </summary>
    [Category("Behavior"), Description("Gets or sets the format of the date and time displayed in the control."), DefaultValue(typeof(DateTimePickerFormat), "DateTime")]
    public virtual DateTimePickerFormat Format
    {
      get
      {
        return format;
      }
      set
      {
        if (format != value)
        {
          format = value;

          ValidateLayout();

          try
          {
            OnFormatChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Behavior"), DefaultValue(""), Description("Gets or sets the custom date/time format string.")]
    public virtual string CustomFormat
    {
      get
      {
        return customFormat;
      }
      set
      {
        if (customFormat != value)
        {
          customFormat = value;

          ValidateLayout();

          try
          {
            OnCustomFormatChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    /// <summary>
    /// Turning AllowNull off drops the checkbox from the row through ParseFormat; a current null
    /// Value stays until the next assignment, which then turns null into DateTime.Now.
    /// </summary>
    [Category("Behavior"), Description("Gets or sets a value indicating whether the control should allow nullable date/time."), DefaultValue(true)]
    public virtual bool AllowNull
    {
      get
      {
        return allowNull;
      }
      set
      {
        if (allowNull != value)
        {
          allowNull = value;

          ValidateLayout();

          try
          {
            OnAllowNullChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
      }
    }

    [Category("Behavior"), Description("Gets or sets the date/time value assigned to the control.")]
    public virtual DateTime? Value
    {
      get
      {
        return value;
      }
      set
      {
        // With AllowNull off, null becomes the current time, so the control always holds a date.
        if (!AllowNull && !value.HasValue)
          value = DateTime.Now;

        // Lifted comparisons involving null are false, so null passes both clamps unchanged;
        // otherwise a date before MinDate becomes MinDate and one after MaxDate becomes MaxDate.
        if (value < MinDate)
          value = MinDate;
        if (value > MaxDate)
          value = MaxDate;

        if (this.value != value)
        {
          // The field is written before the checkbox is touched: chk_CheckedChanged then reads
          // Value, finds it already agrees with the new Checked state, and makes no second
          // assignment.
          this.value = value;

          if (this.value.HasValue)
          {
            if (!chk.Checked)
              chk.Checked = true;
          }
          else
          {
            if (chk.Checked)
              chk.Checked = false;
          }

          Dictionary<DateTimeParts, string> availDTParts = ParseFormat();

          // The selected part may not be shown (for example the checkbox slot after AllowNull was
          // turned off), so a visible part is chosen before the boxes and list are refreshed.
          if (!availDTParts.ContainsKey(SelectedDateTimePart))
            SelectFirstDateTimePart(availDTParts);

          SetControlDateTimePart();

          SelectDropDownItem();

          if (Value.HasValue)
            lastValue = Value.Value;

          try
          {
            OnValueChanged();
          }
          catch (Exception ex)
          {
            OnErrorOccurred(ex);
          }
        }
        else
        {
          // lastValue is refreshed even when the value is unchanged, keeping it equal to the
          // current date.
          if (Value.HasValue)
            lastValue = Value.Value;
        }
      }
    }

    [Browsable(false), Description("Gets a value indicating whether the current date/time format shows the hour in 24 format.")]
    protected virtual bool Is24Hour
    {
      get
      {
        // Relies on the hour box's Tag, set by ValidateLayout from the format: a token starting
        // with 'H' means 24-hour, while 'h', 'hh' or a hidden hour with an empty Tag mean 12-hour.
        return Convert.ToString(txtHour.Tag).StartsWith("H");
      }
    }

    public override Color BackColor
    {
      get
      {
        return base.BackColor;
      }
      set
      {
        base.BackColor = value;
      }
    }

    public override Color ForeColor
    {
      get
      {
        return base.ForeColor;
      }
      set
      {
        base.ForeColor = value;

        // Error coloring is based on ForeColor, so each box's colors are recomputed with the new
        // color.
        ParsingHandleControls();
      }
    }

    protected override bool ScaleChildren
    {
      get
      {
        return base.ScaleChildren;
      }
    }

    [Browsable(false)]
    public virtual bool IsLayoutSuspended
    {
      get
      {
        return suspendLayoutCount > 0;
      }
    }

    [Browsable(false)]
    public virtual TextBox SelectedTextBox
    {
      get
      {
        return GetCorrespondingControl(SelectedDateTimePart) as TextBox;
      }
    }

    [Browsable(false)]
    public virtual bool AreAllDateTimePartsEntered
    {
      get
      {
        // Only boxes currently in the row count, and text that is only whitespace counts as empty.
        foreach (Control c in flpDateTime.Controls)
        {
          TextBox txt = c as TextBox;
          if (txt != null && txt.Text.Trim().Length == 0)
            return false;
        }

        return true;
      }
    }

    [Browsable(false)]
    public virtual bool AreAllDateTimePartsEmpty
    {
      get
      {
        foreach (Control c in flpDateTime.Controls)
        {
          TextBox txt = c as TextBox;
          if (txt != null && txt.Text.Trim().Length > 0)
            return false;
        }

        return true;
      }
    }

    [Browsable(false)]
    public virtual bool CanParseValue
    {
      get
      {
        try
        {
          // Every visible box must hold text, and an all-empty row fails here when AllowNull is
          // off. The checks below only test that each part parses; range clamping is left to
          // TryParseValue.
          if ((!AllowNull && AreAllDateTimePartsEmpty) || !AreAllDateTimePartsEntered)
            return false;

          int iTemp;
          if (flpDateTime.Controls.Contains(txtYear) && !TryParseYear(txtYear.Text, out iTemp))
            return false;
          if (flpDateTime.Controls.Contains(txtMonth) && !TryParseMonth(txtMonth.Text, out iTemp))
            return false;
          if (flpDateTime.Controls.Contains(txtDay) && !int.TryParse(txtDay.Text, out iTemp))
            return false;
          if (flpDateTime.Controls.Contains(txtHour) && !int.TryParse(txtHour.Text, out iTemp))
            return false;
          if (flpDateTime.Controls.Contains(txtMinute) && !int.TryParse(txtMinute.Text, out iTemp))
            return false;
          if (flpDateTime.Controls.Contains(txtSecond) && !int.TryParse(txtSecond.Text, out iTemp))
            return false;

          bool? isAM;
          if (flpDateTime.Controls.Contains(txtPeriod) && !TryParsePeriod(txtPeriod.Text, out isAM))
            return false;

          return true;
        }
        catch (Exception ex)
        {
          OnErrorOccurred(ex);
        }

        return false;
      }
    }

    [Browsable(false)]
    public virtual bool IsValueValid
    {
      get
      {
        try
        {
          DateTime? dt;
          return TryParseValue(out dt);
        }
        catch (Exception ex)
        {
          OnErrorOccurred(ex);
        }

        return false;
      }
    }

    [Browsable(false)]
    public virtual bool IsAnyDatePartVisible
    {
      get
      {
        // The date pad uses this to enable its Yesterday and Tomorrow keys.
        Dictionary<DateTimeParts, string> availDTParts = ParseFormat();

        if (availDTParts.ContainsKey(DateTimeParts.Year) ||
            availDTParts.ContainsKey(DateTimeParts.Month) ||
            availDTParts.ContainsKey(DateTimeParts.Day))
          return true;

        return false;
      }
    }

    [DefaultValue(false)]
    public virtual string ValueText
    {
      get
      {
        if (!Value.HasValue)
          return null;

        try
        {
          // Formats with the same pattern that drives the boxes; if the pattern throws, the error
          // is reported and the default DateTime string is returned.
          return Value.Value.ToString(GetFullFormat() ?? string.Empty);
        }
        catch (Exception ex)
        {
          OnErrorOccurred(ex);
        }

        return Value.Value.ToString();
      }
    }

    [Browsable(false)]
    public HelperLibrary.Keyboard.KeyboardKeyStyle NumericKeyboardDefaultKeyStyle
    {
      get
      {
        return keyboardControlNumeric.DefaultKeyStyle;
      }
    }

    [Browsable(false)]
    public HelperLibrary.Keyboard.KeyboardKeyStyle DateKeyboardDefaultKeyStyle
    {
      get
      {
        return keyboardControlDate.DefaultKeyStyle;
      }
    }

    protected override CreateParams CreateParams
    {
      get
      {
        CreateParams p = base.CreateParams;
        p.ExStyle |= 0x20;
        return p;
      }
    }

    public AdvDateTimePicker()
      : base()
    {
      // This class's SuspendLayout raises suspendLayoutCount, so every property set during
      // construction skips layout; the ResumeLayout in finally brings the count back to zero and
      // validates the layout once.
      SuspendLayout();

      try
      {
        DoubleBuffered = true;

        // InitializeComponent suspends and resumes once more; its ResumeLayout(false) only brings
        // the count from 2 to 1, so no validation happens there.
        InitializeComponent();

        // Cleanup runs from the Disposed event rather than from the Dispose override.
        Disposed += new EventHandler(AdvDateTimePicker_Disposed);

        // Allows transparent back colors and keeps all painting in the paint message.
        SetStyle(ControlStyles.SupportsTransparentBackColor | ControlStyles.AllPaintingInWmPaint, true);

        // The calendar must exist before any year text is parsed.
        CurrentCalendar = new GregorianCalendar();
        // These Reset calls go through the property setters, but while layout is suspended the
        // setters only store values and raise events.
        ResetMinDate();
        ResetMaxDate();
        ResetValue();

        allDateTimeControls.Add(chk);
        allDateTimeControls.Add(txtYear);
        allDateTimeControls.Add(txtMonth);
        allDateTimeControls.Add(txtDay);
        allDateTimeControls.Add(txtHour);
        allDateTimeControls.Add(txtMinute);
        allDateTimeControls.Add(txtSecond);
        allDateTimeControls.Add(txtPeriod);

        // Initial expanded height of the drop-down, taken from the list's designed height.
        dropDownExpandedHeight = lbDateTimeList.Height;
      }
      finally
      {
        ResumeLayout();
      }
    }

    private DateTime GetDefaultMinDate()
    {
      return DateTime.MinValue;
    }

    public void ResetMinDate()
    {
      MinDate = GetDefaultMinDate();
    }

    /// <summary>
    /// ShouldSerialize and Reset methods follow the WinForms designer naming convention: the
    /// designer writes MinDate into generated code only when it differs from the default and offers
    /// Reset in the property grid.
    /// </summary>
    private bool ShouldSerializeMinDate()
    {
      return MinDate != GetDefaultMinDate();
    }

    private DateTime GetDefaultMaxDate()
    {
      return DateTime.MaxValue;
    }

    public void ResetMaxDate()
    {
      MaxDate = GetDefaultMaxDate();
    }

    private bool ShouldSerializeMaxDate()
    {
      return MaxDate != GetDefaultMaxDate();
    }

    private DateTime? GetDefaultValue()
    {
      return null;
    }

    public void ResetValue()
    {
      Value = GetDefaultValue();
    }

    /// <summary>
    /// The default is null, so a null Value is never serialized and any non-null Value always is.
    /// </summary>
    private bool ShouldSerializeValue()
    {
      DateTime? thisValue = Value, defValue = GetDefaultValue();

      if (thisValue.HasValue != defValue.HasValue)
        return true;

      if (!thisValue.HasValue)
        return false;

      return thisValue != defValue;
    }

    /// <summary>
    /// Selects the first part, in ParseFormat order, whose text does not parse, which also focuses
    /// its box through SelectedDateTimePart; nothing happens when the whole value already parses.
    /// An empty box fails int.TryParse and can be picked too.
    /// </summary>
    public virtual void FocusFirstInvalidDateTimePart()
    {
      try
      {
        if (IsValueValid)
          return;

        int iValue;
        bool? blnValue;

        foreach (KeyValuePair<DateTimeParts, string> pair in ParseFormat())
        {
          switch (pair.Key)
          {
            case DateTimeParts.Year:
              if (!TryParseYear(txtYear.Text, out iValue))
              {
                SelectedDateTimePart = pair.Key;
                return;
              }
              break;

            case DateTimeParts.Month:
              if (!TryParseMonth(txtMonth.Text, out iValue))
              {
                SelectedDateTimePart = pair.Key;
                return;
              }
              break;

            case DateTimeParts.Day:
              if (!int.TryParse(txtDay.Text, out iValue))
              {
                SelectedDateTimePart = pair.Key;
                return;
              }
              break;

            case DateTimeParts.Hour:
              if (!int.TryParse(txtHour.Text, out iValue))
              {
                SelectedDateTimePart = pair.Key;
                return;
              }
              break;

            case DateTimeParts.Minute:
              if (!int.TryParse(txtMinute.Text, out iValue))
              {
                SelectedDateTimePart = pair.Key;
                return;
              }
              break;

            case DateTimeParts.Second:
              if (!int.TryParse(txtSecond.Text, out iValue))
              {
                SelectedDateTimePart = pair.Key;
                return;
              }
              break;

            case DateTimeParts.Period:
              if (!TryParsePeriod(txtPeriod.Text, out blnValue))
              {
                SelectedDateTimePart = pair.Key;
                return;
              }
              break;
          }
        }
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Shows the period keys in place of the numeric keys only while the Period part is selected,
    /// the list is hidden, and the numeric pad is enabled.
    /// </summary>
    protected virtual void FlipNumericPeriodKeyPad()
    {
      if (SelectedDateTimePart == DateTimeParts.Period && !EnableDateTimeList && EnableNumericKeyPad)
        keyboardControlNumeric.KeyboardType = KeyboardControl.KeyboardTypes.Period4RowsKeyPad;
      else
        keyboardControlNumeric.KeyboardType = KeyboardControl.KeyboardTypes.NumericKeyPad;
    }

    protected virtual void OnSelectedDateTimePartBackColorChanged()
    {
      if (SelectedDateTimePartBackColorChanged != null)
        SelectedDateTimePartBackColorChanged(this, EventArgs.Empty);
    }

    protected virtual void OnAutoResizeChanged()
    {
      if (AutoResizeChanged != null)
        AutoResizeChanged(this, EventArgs.Empty);
    }

    protected virtual void OnShowDropDownChanged()
    {
      if (ShowDropDownChanged != null)
        ShowDropDownChanged(this, EventArgs.Empty);
    }

    protected virtual void OnShowLabelsChanged()
    {
      if (ShowLabelsChanged != null)
        ShowLabelsChanged(this, EventArgs.Empty);
    }

    protected virtual void OnLabelFontChanged()
    {
      if (LabelFontChanged != null)
        LabelFontChanged(this, EventArgs.Empty);
    }

    protected virtual void OnIncrementMinutesByChanged()
    {
      if (IncrementMinutesByChanged != null)
        IncrementMinutesByChanged(this, EventArgs.Empty);
    }

    protected virtual void OnSelectedDateTimePartChanged()
    {
      if (SelectedDateTimePartChanged != null)
        SelectedDateTimePartChanged(this, EventArgs.Empty);
    }

    protected virtual void OnMaxValueChanged()
    {
      if (MaxValueChanged != null)
        MaxValueChanged(this, EventArgs.Empty);
    }

    protected virtual void OnMinValueChanged()
    {
      if (MinValueChanged != null)
        MinValueChanged(this, EventArgs.Empty);
    }

    protected virtual void OnFormatChanged()
    {
      if (FormatChanged != null)
        FormatChanged(this, EventArgs.Empty);
    }

    protected virtual void OnCustomFormatChanged()
    {
      if (CustomFormatChanged != null)
        CustomFormatChanged(this, EventArgs.Empty);
    }

    protected virtual void OnValueChanged()
    {
      if (ValueChanged != null)
        ValueChanged(this, EventArgs.Empty);
    }

    protected virtual void OnShowCheckBoxChanged()
    {
      if (ShowCheckBoxChanged != null)
        ShowCheckBoxChanged(this, EventArgs.Empty);
    }

    protected virtual void OnAllowNullChanged()
    {
      if (AllowNullChanged != null)
        AllowNullChanged(this, EventArgs.Empty);
    }

    protected virtual void OnLabelDateTimeTextChanged()
    {
      if (LabelDateTimeTextChanged != null)
        LabelDateTimeTextChanged(this, EventArgs.Empty);
    }

    public void SelectFirstDateTimePart()
    {
      SelectFirstDateTimePart(null);
    }

    public void SelectFirstDateTimePart(bool skipNone)
    {
      SelectFirstDateTimePart(null, skipNone);
    }

    /// <summary>
    /// Skips the checkbox slot unless it is in the row, which ParseFormat allows only when
    /// AllowNull and ShowCheckBox are both true.
    /// </summary>
    protected virtual void SelectFirstDateTimePart(Dictionary<DateTimeParts, string> dtParts)
    {
      bool skipNone = false;

      if (!AllowNull || !ShowCheckBox)
        skipNone = true;

      SelectFirstDateTimePart(dtParts, skipNone);
    }

    protected virtual void SelectFirstDateTimePart(Dictionary<DateTimeParts, string> dtParts, bool skipNone)
    {
      // Takes the first entry, skipping None when asked; does nothing if no part qualifies.
      if (dtParts == null)
        dtParts = ParseFormat();
      foreach (KeyValuePair<DateTimeParts, string> pair in dtParts)
      {
        if (skipNone && pair.Key == DateTimeParts.None)
          continue;
        SelectedDateTimePart = pair.Key;
        return;
      }
    }

    /// <summary>
    /// Each call adds one level to suspendLayoutCount and must be paired with one ResumeLayout
    /// call.
    /// </summary>
    public void SuspendLayout()
    {
      base.ResumeLayout();

      suspendLayoutCount++;
    }

    public void ResumeLayout()
    {
      ResumeLayout(true);
    }

    /// <summary>
    /// Lowers the count without going below zero; when it reaches zero the deferred layout is
    /// validated, so an extra ResumeLayout call only validates again.
    /// </summary>
    public void ResumeLayout(bool performLayout)
    {
      base.ResumeLayout(performLayout);

      if (suspendLayoutCount > 0)
        suspendLayoutCount--;

      if (!IsLayoutSuspended)
        ValidateLayout();
    }

    protected virtual void OnEnableDatePadChanged()
    {
      if (EnableDatePadChanged != null)
        EnableDatePadChanged(this, EventArgs.Empty);
    }

    protected virtual void OnEnableNumericKeyPadChanged()
    {
      if (EnableNumericKeyPadChanged != null)
        EnableNumericKeyPadChanged(this, EventArgs.Empty);
    }

    protected virtual void OnEnableDateTimeListChanged()
    {
      if (EnableDateTimeListChanged != null)
        EnableDateTimeListChanged(this, EventArgs.Empty);
    }

    /// <summary>
    /// Runs after disposal: drops the references kept for layout and disposes the label font unless
    /// it is a system font. allDateTimeControls becomes null, so layout code cannot run after this.
    /// </summary>
    protected virtual void AdvDateTimePicker_Disposed(object sender, EventArgs e)
    {
      try
      {
        lastClickedTextBox = null;

        if (allDateTimeControls != null)
        {
          allDateTimeControls.Clear();
          allDateTimeControls = null;
        }
        if (labelFont != null && !labelFont.IsSystemFont)
        {
          labelFont.Dispose();
          labelFont = null;
        }
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Label strip height is the font height plus 4: with a 12-pixel font the strip is 16 pixels
    /// and the text box row starts 16 pixels down.
    /// </summary>
    protected virtual int GetPreferredLabelHeight()
    {
      return LabelFont.Height + 4;
    }

    /// <summary>
    /// Central error sink: ErrorOccurred handlers receive the exception, and without a handler it
    /// is written to the trace. An exception thrown by a handler is traced rather than rethrown.
    /// </summary>
    protected virtual void OnErrorOccurred(Exception ex)
    {
      if (ex == null)
        return;
      try
      {
        if (ErrorOccurred != null)
          ErrorOccurred(this, new ErrorEventArgs(ex));
        else
          Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
      }
      catch (Exception exTrace)
      {
        Trace.WriteLine(AdvMessageBox.PrintExceptionRec(exTrace));
      }
    }

    /// <summary>
    /// Moves focus to the box of the selected part and selects its text, or to the checkbox for
    /// None. Focus is set only when the control is in the row and not already focused, which keeps
    /// control_Enter, which selects the part again, from looping.
    /// </summary>
    protected virtual void AfterSelectingDateTimePart()
    {
      TextBox txt = null;

      if (SelectedDateTimePart != DateTimeParts.None)
      {
        txt = GetCorrespondingControl(SelectedDateTimePart) as TextBox;

        if (txt != null && flpDateTime.Controls.Contains(txt) && !txt.Focused)
        {
          txt.Focus();
          txt.SelectAll();
        }
      }
      else
      {
        if (flpDateTime.Controls.Contains(chk) && !chk.Focused)
          chk.Focus();
      }
    }

    /// <summary>
    /// Blanks all seven boxes whatever the format; each assignment raises TextChanged and so runs
    /// validation for that box.
    /// </summary>
    protected virtual void ClearDateTimeTextBoxes()
    {
      string value;

      txtYear.Text = txtMonth.Text = txtDay.Text = txtHour.Text = txtMinute.Text = txtSecond.Text = txtPeriod.Text = value = string.Empty;
    }

    protected virtual void SetControlDateTimePart()
    {
      SetControlDateTimePart(Value);
    }

    /// <summary>
    /// Writes every box from the value using the box's Tag as its format; boxes the format hides
    /// have an empty Tag and are therefore cleared.
    /// </summary>
    protected virtual void SetControlDateTimePart(DateTime? dtValue)
    {
      SetControlDateTimePart(txtYear, DateTimeParts.Year, Convert.ToString(txtYear.Tag), dtValue);
      SetControlDateTimePart(txtMonth, DateTimeParts.Month, Convert.ToString(txtMonth.Tag), dtValue);
      SetControlDateTimePart(txtDay, DateTimeParts.Day, Convert.ToString(txtDay.Tag), dtValue);
      SetControlDateTimePart(txtHour, DateTimeParts.Hour, Convert.ToString(txtHour.Tag), dtValue);
      SetControlDateTimePart(txtMinute, DateTimeParts.Minute, Convert.ToString(txtMinute.Tag), dtValue);
      SetControlDateTimePart(txtSecond, DateTimeParts.Second, Convert.ToString(txtSecond.Tag), dtValue);
      SetControlDateTimePart(txtPeriod, DateTimeParts.Period, Convert.ToString(txtPeriod.Tag), dtValue);
    }

    /// <summary>
    /// Only differing text is written, under the isSettingControlDateTimePart guard, and the caret
    /// position is put back afterwards so an update does not move it to the start.
    /// </summary>
    protected virtual void SetControlDateTimePart(TextBox txt, DateTimeParts dateTimePart, string strFormat, DateTime? dtValue)
    {
      int oldSelStart = 0;
      string v;

      if (txt == null || txt.IsDisposed)
        return;

      oldSelStart = txt.SelectionStart;

      if (strFormat == null)
        strFormat = Convert.ToString(txt.Tag);
      v = GetDateTimePartFormatted(dtValue, dateTimePart, strFormat);

      if (txt.Text != v)
      {
        isSettingControlDateTimePart = true;
        try
        {
          txt.Text = v;
          txt.SelectionStart = oldSelStart;
        }
        finally
        {
          isSettingControlDateTimePart = false;
        }
      }
    }

    protected virtual string GetDateTimePartFormatted(DateTime? dtValue, DateTimeParts dateTimePart, string strFormat)
    {
      if (strFormat == null)
        return string.Empty;
      try
      {
        // The leading '-' makes .NET read the pattern as a custom format: a one-letter pattern
        // such as 'd' or 'M' would otherwise be taken as a standard format (full short date,
        // month-day). The extra character is cut off again, so 'd' for the 5th gives '5'.
        if (dtValue.HasValue && strFormat.Trim().Length > 0)
          return dtValue.Value.ToString("-" + strFormat).Substring(1);
        else
          return string.Empty;
      }
      catch (FormatException)
      {
        // If the pattern is rejected, the part's plain number is used, or the culture's AM/PM
        // designator for Period.
        if (dtValue.HasValue)
        {
          switch (dateTimePart)
          {
            case DateTimeParts.Year:
              return dtValue.Value.Year.ToString();
            case DateTimeParts.Month:
              return dtValue.Value.Month.ToString();
            case DateTimeParts.Day:
              return dtValue.Value.Day.ToString();
            case DateTimeParts.Hour:
              return dtValue.Value.Hour.ToString();
            case DateTimeParts.Minute:
              return dtValue.Value.Minute.ToString();
            case DateTimeParts.Second:
              return dtValue.Value.Second.ToString();
            case DateTimeParts.Period:
              return dtValue.Value.ToString("tt");
            default:
              return string.Empty;
          }
        }
        else
          return string.Empty;
      }
    }

    /// <summary>
    /// Formats a list or Up/Down value as this part would appear in its box: the value is applied
    /// to 1 January 2000 through ChangingDateTimeValue, which also clamps it, and the result is
    /// formatted with the box pattern. Month 3 with Tag 'MM' gives '03', and minute 60 is clamped
    /// to 59.
    /// </summary>
    protected virtual string GetDateTimePartFormatted(int? itemTag, DateTimeParts dateTimePart, string strFormat)
    {
      if (strFormat == null || !itemTag.HasValue)
        return string.Empty;

      // The base time is midnight, so a 12-hour value is treated as AM, and Period 1 moves it to
      // noon, which formats with the PM designator.
      DateTime? dtValue = new DateTime(2000, 1, 1);

      try
      {
        dtValue = ChangingDateTimeValue(dtValue, dateTimePart, itemTag);
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
        // If the value cannot be applied, the raw number is shown instead.
        return itemTag.Value.ToString();
      }

      try
      {
        if (dtValue.HasValue && strFormat.Trim().Length > 0)
          return dtValue.Value.ToString("-" + strFormat).Substring(1);
        else
          return string.Empty;
      }
      catch (FormatException ex)
      {
        OnErrorOccurred(ex);

        if (dtValue.HasValue)
        {
          switch (dateTimePart)
          {
            case DateTimeParts.Year:
              return dtValue.Value.Year.ToString();
            case DateTimeParts.Month:
              return dtValue.Value.Month.ToString();
            case DateTimeParts.Day:
              return dtValue.Value.Day.ToString();
            case DateTimeParts.Hour:
              return dtValue.Value.Hour.ToString();
            case DateTimeParts.Minute:
              return dtValue.Value.Minute.ToString();
            case DateTimeParts.Second:
              return dtValue.Value.Second.ToString();
            case DateTimeParts.Period:
              return dtValue.Value.ToString("tt");
            default:
              return string.Empty;
          }
        }
        else
          return string.Empty;
      }
    }

    /// <summary>
    /// Resolves Format, or CustomFormat when Format is Custom, to a concrete pattern of the current
    /// culture, used both to split the row into parts and to build ValueText.
    /// </summary>
    protected virtual string GetFullFormat()
    {
      string result = string.Empty;
      DateTimeFormatInfo dtFormat = CultureInfo.CurrentCulture.DateTimeFormat;

      // result always starts empty, so the switch always runs.
      if (result.Trim().Length == 0)
        switch (Format)
        {
          case DateTimePickerFormat.ShortDateLongTime:
            result = dtFormat.ShortDatePattern + " " + dtFormat.LongTimePattern;
            break;
          case DateTimePickerFormat.LongDateShortTime:
            result = dtFormat.LongDatePattern + " " + dtFormat.ShortTimePattern;
            break;
          case DateTimePickerFormat.LongDateTime:
            result = dtFormat.LongDatePattern + " " + dtFormat.LongTimePattern;
            break;
          case DateTimePickerFormat.ShortDateTime:
            result = dtFormat.ShortDatePattern + " " + dtFormat.ShortTimePattern;
            break;
          case DateTimePickerFormat.LongDate:
            result = dtFormat.LongDatePattern;
            break;
          case DateTimePickerFormat.ShortDate:
            result = dtFormat.ShortDatePattern;
            break;
          case DateTimePickerFormat.LongTime:
            result = dtFormat.LongTimePattern;
            break;
          case DateTimePickerFormat.ShortTime:
            result = dtFormat.ShortTimePattern;
            break;
          // Single-letter standard specifiers are expanded to the patterns they stand for, since
          // ParseFormat needs the individual tokens; an empty custom format falls back to short
          // date plus long time, and any other text is used as a custom pattern as is.
          case DateTimePickerFormat.Custom:
            result = CustomFormat ?? string.Empty;
            result = result.Trim();
            switch (result)
            {
              case "d":
                result = dtFormat.ShortDatePattern;
                break;
              case "D":
                result = dtFormat.LongDatePattern;
                break;
              case "f":
                result = dtFormat.LongDatePattern + " " + dtFormat.ShortTimePattern;
                break;
              case "F":
                result = dtFormat.LongDatePattern + " " + dtFormat.LongTimePattern;
                break;
              case "g":
                result = dtFormat.ShortDatePattern + " " + dtFormat.ShortTimePattern;
                break;
              case "G":
              case "":
                result = dtFormat.ShortDatePattern + " " + dtFormat.LongTimePattern;
                break;
              case "M":
              case "m":
                result = dtFormat.MonthDayPattern;
                break;
              case "O":
              case "o":
              case "s":
                result = dtFormat.SortableDateTimePattern;
                break;
              case "R":
              case "r":
                result = dtFormat.RFC1123Pattern;
                break;
              case "t":
                result = dtFormat.ShortTimePattern;
                break;
              case "T":
                result = dtFormat.LongTimePattern;
                break;
              case "u":
                result = dtFormat.UniversalSortableDateTimePattern;
                break;
              case "Y":
              case "y":
                result = dtFormat.YearMonthPattern;
                break;
            }
            break;
        }
      return result;
    }

    /// <summary>
    /// Returns the parts the current format shows, plus the checkbox part when the checkbox is in
    /// the row, each mapped to the format for its own box.
    /// Callers enumerate it expecting format order: tab order, the first part to select, and the
    /// order of error focus all come from it.
    /// </summary>
    protected virtual Dictionary<DateTimeParts, string> ParseFormat()
    {
      Dictionary<DateTimeParts, string> result = new Dictionary<DateTimeParts, string>();
      string strFullFormat = string.Empty;
      string[] strResults = null;
      DateTimeFormatInfo dtFormat = CultureInfo.CurrentCulture.DateTimeFormat;

      strFullFormat = GetFullFormat();

      // The checkbox part comes first when the checkbox is in the row.
      if (AllowNull && ShowCheckBox)
        result.Add(DateTimeParts.None, string.Empty);

      // Splits on the culture's date and time separators and common punctuation, so a pattern such
      // as 'M/d/yyyy h:mm:ss tt' yields the tokens M, d, yyyy, h, mm, ss and tt.
      if (strFullFormat.Length > 0)
        strResults = strFullFormat.Split(new string[] { dtFormat.DateSeparator, dtFormat.TimeSeparator, " ", "/", "\\", "-", ".", "'", "T", "," }, StringSplitOptions.RemoveEmptyEntries);

      if (strResults != null)
        foreach (string strFormat in strResults)
        {
          // Tokens are matched against a fixed set; anything else, such as 'dddd' or 'zzz', is
          // dropped, and only the first token for each part is kept.
          if (strFormat.Equals("y") || strFormat.Equals("yy") || strFormat.Equals("yyy") || strFormat.Equals("yyyy"))
          {
            if (!result.ContainsKey(DateTimeParts.Year))
            {
              result.Add(DateTimeParts.Year, strFormat);
              continue;
            }
          }

          if (strFormat.Equals("M") || strFormat.Equals("MM"))
          {
            if (!result.ContainsKey(DateTimeParts.Month))
            {
              result.Add(DateTimeParts.Month, strFormat);
              continue;
            }
          }

          // Month names (MMM, MMMM) are edited as numbers, so the box gets 'MM'; TryParseMonth
          // still accepts typed names.
          if (strFormat.Equals("MMM") || strFormat.Equals("MMMM"))
          {
            if (!result.ContainsKey(DateTimeParts.Month))
            {
              result.Add(DateTimeParts.Month, "MM");
              continue;
            }
          }

          if (strFormat.Equals("d") || strFormat.Equals("dd"))
          {
            if (!result.ContainsKey(DateTimeParts.Day))
            {
              result.Add(DateTimeParts.Day, strFormat);
              continue;
            }
          }

          // The case-insensitive match accepts both 'h' and 'H'; the token keeps its case, which
          // is what Is24Hour later reads.
          if (strFormat.Equals("h", StringComparison.InvariantCultureIgnoreCase) || strFormat.Equals("hh", StringComparison.InvariantCultureIgnoreCase))
          {
            if (!result.ContainsKey(DateTimeParts.Hour))
            {
              result.Add(DateTimeParts.Hour, strFormat);
              continue;
            }
          }

          if (strFormat.Equals("m") || strFormat.Equals("mm"))
          {
            if (!result.ContainsKey(DateTimeParts.Minute))
            {
              result.Add(DateTimeParts.Minute, strFormat);
              continue;
            }
          }

          if (strFormat.Equals("s") || strFormat.Equals("ss"))
          {
            if (!result.ContainsKey(DateTimeParts.Second))
            {
              result.Add(DateTimeParts.Second, strFormat);
              continue;
            }
          }

          // Period is the last check, so no continue is needed after it.
          if (strFormat.Equals("t") || strFormat.Equals("tt"))
          {
            if (!result.ContainsKey(DateTimeParts.Period))
              result.Add(DateTimeParts.Period, strFormat);
          }
        }

      return result;
    }

    /// <summary>
    /// Rebuilds the row from the current format and brings every dependent piece up to date:
    /// selected part, drop-down visibility, box formats, order and tab order, colors, keypad type,
    /// sizes, texts, focus, list contents and repaint. Skipped while already running or while
    /// layout is suspended.
    /// </summary>
    public virtual void ValidateLayout()
    {
      if (isValidatingLayout || IsLayoutSuspended)
        return;

      isValidatingLayout = true;
      try
      {
        Dictionary<DateTimeParts, string> availDTPart = ParseFormat();
        List<Control> conts = new List<Control>();

        // The selection moves to the first available part when the current one is not shown, or
        // when it is the checkbox slot and nulls are not allowed.
        if (availDTPart.Count > 0 && ((!AllowNull && SelectedDateTimePart == DateTimeParts.None) || !availDTPart.ContainsKey(SelectedDateTimePart)))
        {
          foreach (KeyValuePair<DateTimeParts, string> pair in availDTPart)
          {
            SelectedDateTimePart = pair.Key;
            break;
          }
        }

        if (flpDrowDown.Visible != ShowDropDown)
          flpDrowDown.Visible = ShowDropDown;

        if (lbDateTimeList.Visible != EnableDateTimeList)
          lbDateTimeList.Visible = EnableDateTimeList;

        if (keyboardControlNumeric.Visible != EnableNumericKeyPad)
          keyboardControlNumeric.Visible = EnableNumericKeyPad;

        if (keyboardControlDate.Visible != EnableDateKeyPad)
          keyboardControlDate.Visible = EnableDateKeyPad;

        // Tags are cleared first so parts missing from the new format end with an empty format
        // string, which blanks their boxes in SetControlDateTimePart.
        txtYear.Tag = txtMonth.Tag = txtDay.Tag = txtHour.Tag = txtMinute.Tag = txtSecond.Tag = txtPeriod.Tag = string.Empty;

        // The checkbox comes first with tab index 0, and each box then takes the next index in
        // format order.
        if (AllowNull && ShowCheckBox)
        {
          conts.Add(chk);
          conts[conts.Count - 1].TabIndex = conts.Count - 1;
        }

        foreach (KeyValuePair<DateTimeParts, string> pair in availDTPart)
          switch (pair.Key)
          {
            case DateTimeParts.Year:
              conts.Add(txtYear);
              conts[conts.Count - 1].TabIndex = conts.Count - 1;
              txtYear.Tag = pair.Value;
              break;

            case DateTimeParts.Month:
              conts.Add(txtMonth);
              conts[conts.Count - 1].TabIndex = conts.Count - 1;
              txtMonth.Tag = pair.Value;
              break;

            case DateTimeParts.Day:
              conts.Add(txtDay);
              conts[conts.Count - 1].TabIndex = conts.Count - 1;
              txtDay.Tag = pair.Value;
              break;

            case DateTimeParts.Hour:
              conts.Add(txtHour);
              conts[conts.Count - 1].TabIndex = conts.Count - 1;
              txtHour.Tag = pair.Value;
              break;

            case DateTimeParts.Minute:
              conts.Add(txtMinute);
              conts[conts.Count - 1].TabIndex = conts.Count - 1;
              txtMinute.Tag = pair.Value;
              break;

            case DateTimeParts.Second:
              conts.Add(txtSecond);
              conts[conts.Count - 1].TabIndex = conts.Count - 1;
              txtSecond.Tag = pair.Value;
              break;

            case DateTimeParts.Period:
              conts.Add(txtPeriod);
              conts[conts.Count - 1].TabIndex = conts.Count - 1;
              txtPeriod.Tag = pair.Value;
              break;
          }

        // Compares the wanted sequence with the row's current children; only a difference in count
        // or order triggers the clear-and-add, so an unchanged row is not rebuilt on every call.
        bool isContsReplaced = true;
        if (conts.Count != flpDateTime.Controls.Count)
          isContsReplaced = false;
        else
          for (int i = 0; i < conts.Count; i++)
            if (conts[i] != flpDateTime.Controls[i])
            {
              isContsReplaced = false;
              break;
            }

        if (!isContsReplaced)
        {
          flpDateTime.Controls.Clear();
          flpDateTime.Controls.AddRange(conts.ToArray());
        }

        // Error colors are recomputed now that the set of visible boxes may have changed.
        ParsingHandleControls();

        FlipNumericPeriodKeyPad();

        if (AutoResize)
          AutoResizeControl();
        else
          ResizeControlsEssential();

        // Texts are written after the Tags are final, since SetControlDateTimePart formats from
        // the Tags.
        SetControlDateTimePart();

        AfterSelectingDateTimePart();

        PopulateDropDownList();

        ValidateDateTimePartFormat();

        Invalidate(true);
      }
      finally
      {
        isValidatingLayout = false;
      }
    }

    /// <summary>
    /// Lays out both areas without changing the control's own height: reserves the label strip as
    /// top padding, stretches the row across the width, splits its width among the visible parts,
    /// fits the row height to a text box, then sizes the drop-down and shares its width among the
    /// list and keypads.
    /// </summary>
    protected virtual void ResizeControlsEssential()
    {
      if(IsLayoutSuspended)
        return;

      int ddHeight;
      int newWidth;
      int flpDTResidualHeight = 0;
      int checkBoxCount = 0;
      int visibleDateTimeCtrls = 0;
      int yearCtrlsCount = 0;
      int dttmCtrlsWidth = 0;
      int appearControlsCount = 0;
      float yearScalingFactor = 1.5f;
      float residualWidth = 0;
      Size lbDDListSize = Size.Empty, kbNumSize = Size.Empty, kbDateSize = Size.Empty;
      TextBox tTxt = null;

      // The hour box gets a left gap of datetimeSeparatorLength unless it starts the row, where
      // there is nothing before it to separate.
      int hmInd = flpDateTime.Controls.IndexOf(txtHour);
      if (hmInd == 0 && txtHour.Margin.Left != 0)
        txtHour.Margin = new Padding(0, txtHour.Margin.Top, txtHour.Margin.Right, txtHour.Margin.Bottom);
      else if (hmInd != 0 && txtHour.Margin.Left != datetimeSeparatorLength)
        txtHour.Margin = new Padding(datetimeSeparatorLength, txtHour.Margin.Top, txtHour.Margin.Right, txtHour.Margin.Bottom);

      // Top padding reserves the label strip, and the row is placed right below it.
      int preferredLabelHeight = ShowLabels ? GetPreferredLabelHeight() : 0;
      if (this.Padding.Top != preferredLabelHeight)
        this.Padding = new Padding(this.Padding.Left, preferredLabelHeight, this.Padding.Right, this.Padding.Bottom);
      if (flpDateTime.Location.X != this.Padding.Left || flpDateTime.Location.Y != this.Padding.Top)
        flpDateTime.Location = new Point(this.Padding.Left, this.Padding.Top);

      if (flpDateTime.Width != this.Width - this.Padding.Left - this.Padding.Right)
        flpDateTime.Width = this.Width - this.Padding.Left - this.Padding.Right;

      // Width left for the parts after the panel's margins and padding and each visible child's
      // margins and padding are taken off.
      residualWidth = (float)flpDateTime.Width - (flpDateTime.Margin.Left + flpDateTime.Margin.Right + flpDateTime.Padding.Left + flpDateTime.Padding.Right);
      foreach (Control c in flpDateTime.Controls)
        if (c.Visible)
        {
          residualWidth -= (c.Margin.Left + c.Margin.Right + c.Padding.Left + c.Padding.Right);
          if (c is CheckBox)
            checkBoxCount++;
          else if (c == txtYear)
            yearCtrlsCount++;
          else
            visibleDateTimeCtrls++;
        }

      // The checkbox is square, sized to a text box's height, and the year box gets 1.5 shares of
      // the rest. With 280 pixels left, a 20-pixel checkbox, six other boxes and the year, each
      // box gets (280 - 20) / 7.5 = 34.67, floored to 34, and the year box 52.
      float checkBoxWidth = txtMonth.Height;
      float textControlWidth = (residualWidth - (checkBoxCount * checkBoxWidth)) / (visibleDateTimeCtrls + (yearCtrlsCount * yearScalingFactor));
      float yearControlWidth = textControlWidth * yearScalingFactor;

      // Hidden boxes are sized as well, so they already fit when a format change brings them back.
      foreach (Control c in allDateTimeControls)
        if (c is CheckBox)
        {
          if (c.Width != (int)Math.Floor(checkBoxWidth)) c.Width = (int)Math.Floor(checkBoxWidth);
          if (c.Height != c.Width) c.Height = c.Width;
        }
        else if (c == txtYear)
        {
          if (c.Width != (int)Math.Floor(yearControlWidth)) c.Width = (int)Math.Floor(yearControlWidth);
        }
        else if (c.Width != (int)Math.Floor(textControlWidth))
          c.Width = (int)Math.Floor(textControlWidth);

      // Row height follows the first text box in the row, or the minute box when the row has none,
      // plus the largest top and bottom spacing of the panel, that box and the checkbox.
      foreach (Control c in flpDateTime.Controls)
        if (c is TextBox)
        {
          tTxt = c as TextBox;
          break;
        }
      if (tTxt == null)
        tTxt = txtMinute;
      flpDTResidualHeight = Math.Max(tTxt.Height, chk.Height) + Math.Max(flpDateTime.Padding.Top, Math.Max(tTxt.Margin.Top, chk.Margin.Top)) + Math.Max(flpDateTime.Padding.Bottom, Math.Max(tTxt.Margin.Bottom, chk.Margin.Bottom));

      if (flpDateTime.Height != flpDTResidualHeight)
        flpDateTime.Height = flpDTResidualHeight;

      #region Resize [keyboard] elements...
      // A 3-pixel gap separates a keypad from the control to its left: the numeric pad sits after
      // the list, and the date pad gets the gap only when it directly follows the list.
      if (EnableDateTimeList && EnableNumericKeyPad)
      {
        if (keyboardControlNumeric.Margin.Left != 3)
          keyboardControlNumeric.Margin = new Padding(3, keyboardControlNumeric.Margin.Top, keyboardControlNumeric.Margin.Right, keyboardControlNumeric.Margin.Bottom);
      }
      else if (keyboardControlNumeric.Margin.Left != 0)
        keyboardControlNumeric.Margin = new Padding(0, keyboardControlNumeric.Margin.Top, keyboardControlNumeric.Margin.Right, keyboardControlNumeric.Margin.Bottom);

      if (EnableDateTimeList && !EnableNumericKeyPad && EnableDateKeyPad)
      {
        if (keyboardControlDate.Margin.Left != 3)
          keyboardControlDate.Margin = new Padding(3, keyboardControlDate.Margin.Top, keyboardControlDate.Margin.Right, keyboardControlDate.Margin.Bottom);
      }
      else if (keyboardControlDate.Margin.Left != 0)
        keyboardControlDate.Margin = new Padding(0, keyboardControlDate.Margin.Top, keyboardControlDate.Margin.Right, keyboardControlDate.Margin.Bottom);

      // newWidth holds a height here. With the drop-down hidden it ends as dropDownExpandedHeight,
      // so the hidden area keeps its last expanded height; shown, it is the height left below the
      // label strip and the row. A non-positive result is not applied.
      if (!ShowDropDown)
        newWidth = preferredLabelHeight + flpDateTime.Height + dropDownExpandedHeight;
      else
        newWidth = this.Height;

      newWidth -= preferredLabelHeight + flpDateTime.Height;

      if (newWidth > 0 && newWidth != flpDrowDown.Height)
        flpDrowDown.Height = newWidth;

      #region if show drop down is enabled...
      if (ShowDropDown)
      {
        if (flpDrowDown.Location.X != flpDateTime.Location.X || flpDrowDown.Location.Y != flpDateTime.Bottom)
          flpDrowDown.Location = new Point(flpDateTime.Location.X, flpDateTime.Bottom);

        if (flpDrowDown.Width != flpDateTime.Width)
          flpDrowDown.Width = flpDateTime.Width;

        // Counts the visible drop-down pieces; a single piece takes the whole width, several share
        // it.
        if (EnableDateKeyPad)
          appearControlsCount++;

        if (EnableDateTimeList)
          appearControlsCount++;

        if (EnableNumericKeyPad)
          appearControlsCount++;

        if (appearControlsCount > 0)
        {
          ddHeight = flpDrowDown.Height - flpDrowDown.Padding.Top - flpDrowDown.Padding.Bottom;

          if (EnableDateTimeList)
            lbDDListSize.Height = ddHeight - lbDateTimeList.Margin.Top - lbDateTimeList.Margin.Bottom;

          if (EnableNumericKeyPad)
            kbNumSize.Height = ddHeight - keyboardControlNumeric.Margin.Top - keyboardControlNumeric.Margin.Bottom;

          if (EnableDateKeyPad)
            kbDateSize.Height = ddHeight - keyboardControlDate.Margin.Top - keyboardControlDate.Margin.Bottom;

          dttmCtrlsWidth = flpDrowDown.Width - flpDrowDown.Padding.Left - flpDrowDown.Padding.Right;

          // With several pieces, the numeric pad asks for 2.5 of its preferred key widths, but at
          // least one row height per column. Example: 4 rows in a 160-pixel pad give 40 per row,
          // so 3 columns make the floor 120.
          if (EnableNumericKeyPad)
          {
            if (appearControlsCount == 1)
              kbNumSize.Width = dttmCtrlsWidth;
            else if (keyboardControlNumeric.RowsCount > 0)
            {
              ddHeight = (keyboardControlNumeric.Height / keyboardControlNumeric.RowsCount);
              newWidth = (int)(keyboardControlNumeric.GetPreferredKeyWidth() * 2.5f);
              if (keyboardControlNumeric.MaxColsCount > 0 && newWidth < keyboardControlNumeric.MaxColsCount * ddHeight)
                newWidth = keyboardControlNumeric.MaxColsCount * ddHeight;
              kbNumSize.Width = newWidth;
            }
          }

          // The date pad asks for its preferred key width, but at least two row heights per
          // column.
          if (EnableDateKeyPad)
          {
            if (appearControlsCount == 1)
              kbDateSize.Width = dttmCtrlsWidth;
            else if (keyboardControlDate.RowsCount > 0)
            {
              ddHeight = (keyboardControlDate.Height / keyboardControlDate.RowsCount );
              newWidth = keyboardControlDate.GetPreferredKeyWidth();
              if (keyboardControlDate.MaxColsCount > 0 && newWidth < keyboardControlDate.MaxColsCount * ddHeight * 2)
                newWidth = keyboardControlDate.MaxColsCount * ddHeight * 2;
              kbDateSize.Width = newWidth;
            }
          }

          // The list asks for ten font heights of width, but never more than an equal share of the
          // drop-down.
          if (EnableDateTimeList)
          {
            if (appearControlsCount == 1)
              lbDDListSize.Width = dttmCtrlsWidth;
            else
            {
              lbDDListSize.Width = lbDateTimeList.Font.Height * 10;

              if (lbDDListSize.Width > dttmCtrlsWidth / appearControlsCount)
                lbDDListSize.Width = dttmCtrlsWidth / appearControlsCount;
            }
          }

          // Width left after the requested widths and margins is split evenly and added to each
          // visible piece; a negative remainder shrinks them all by the same amount.
          if (appearControlsCount > 1)
          {
            residualWidth = dttmCtrlsWidth;
            if (EnableDateTimeList)
              residualWidth -= (lbDDListSize.Width + lbDateTimeList.Margin.Left + lbDateTimeList.Margin.Right);
            if (EnableNumericKeyPad)
              residualWidth -= (kbNumSize.Width + keyboardControlNumeric.Margin.Left + keyboardControlNumeric.Margin.Right);
            if (EnableDateKeyPad)
              residualWidth -= (kbDateSize.Width + keyboardControlDate.Margin.Left + keyboardControlDate.Margin.Right);
            residualWidth /= appearControlsCount;
            if (EnableDateTimeList)
              lbDDListSize.Width += (int)Math.Floor(residualWidth);
            if (EnableNumericKeyPad)
              kbNumSize.Width += (int)Math.Floor(residualWidth);
            if (EnableDateKeyPad)
              kbDateSize.Width += (int)Math.Floor(residualWidth);
          }

          // The list's MinimumSize is pinned as well as its Size, and sizes are applied only when
          // both dimensions are positive.
          if (EnableDateTimeList && lbDDListSize.Height > 0 && lbDDListSize.Width > 0)
          {
            if (lbDateTimeList.MinimumSize != lbDDListSize)
              lbDateTimeList.MinimumSize = lbDDListSize;
            if (lbDateTimeList.Size != lbDDListSize)
              lbDateTimeList.Size = lbDDListSize;
          }

          if (EnableNumericKeyPad && kbNumSize.Height > 0 && kbNumSize.Width > 0 && keyboardControlNumeric.Size != kbNumSize)
            keyboardControlNumeric.Size = kbNumSize;

          if (EnableDateKeyPad && kbDateSize.Height > 0 && kbDateSize.Width > 0 && keyboardControlDate.Size != kbDateSize)
            keyboardControlDate.Size = kbDateSize;
        }
      }
      #endregion
      #endregion
    }

    /// <summary>
    /// With the drop-down shown and the control collapsed to just the row, grows back by
    /// dropDownExpandedHeight; otherwise the drop-down takes whatever height remains. With the
    /// drop-down hidden, the control shrinks to the label strip plus the row.
    /// </summary>
    public virtual void AutoResizeControl()
    {
      if (IsLayoutSuspended)
        return;

      ResizeControlsEssential();

      if (ShowDropDown)
      {
        if (this.Height == flpDateTime.Height + this.Padding.Top + this.Padding.Bottom)
          this.Height = flpDateTime.Height + dropDownExpandedHeight + this.Padding.Top + this.Padding.Bottom;
        else if (flpDrowDown.Height != this.Height - (flpDateTime.Height + this.Padding.Top + this.Padding.Bottom)
          || flpDrowDown.Height > this.Height - (flpDateTime.Height + this.Padding.Top + this.Padding.Bottom))
          flpDrowDown.Height = this.Height - (flpDateTime.Height + this.Padding.Top + this.Padding.Bottom);
      }
      else if (this.Height != flpDateTime.Height + this.Padding.Top + this.Padding.Bottom)
        this.Height = flpDateTime.Height + this.Padding.Top + this.Padding.Bottom;
    }

    /// <summary>
    /// Enables every box when a date exists and disables them all for null, writing Enabled only
    /// where the state differs.
    /// </summary>
    protected virtual void EnableDisableDateTimeControls()
    {
      if (Value.HasValue)
      {
        if (!txtYear.Enabled) txtYear.Enabled = true;
        if (!txtMonth.Enabled) txtMonth.Enabled = true;
        if (!txtDay.Enabled) txtDay.Enabled = true;
        if (!txtHour.Enabled) txtHour.Enabled = true;
        if (!txtMinute.Enabled) txtMinute.Enabled = true;
        if (!txtSecond.Enabled) txtSecond.Enabled = true;
        if (!txtPeriod.Enabled) txtPeriod.Enabled = true;
      }
      else
      {
        if (txtYear.Enabled) txtYear.Enabled = false;
        if (txtMonth.Enabled) txtMonth.Enabled = false;
        if (txtDay.Enabled) txtDay.Enabled = false;
        if (txtHour.Enabled) txtHour.Enabled = false;
        if (txtMinute.Enabled) txtMinute.Enabled = false;
        if (txtSecond.Enabled) txtSecond.Enabled = false;
        if (txtPeriod.Enabled) txtPeriod.Enabled = false;
      }
    }

    /// <summary>
    /// Raises FormattingDateTimePart, then applies the resulting colors to the part's control.
    /// Handler errors are reported but do not stop the colors being applied; Empty colors and, for
    /// text boxes, a Transparent back color are skipped, while the checkbox may take Transparent.
    /// </summary>
    protected virtual void OnFormattingDateTimePart(FormattingDateTimePartEventArgs e)
    {
      Control correspondControl;
      try
      {
        if (e == null || IsDisposed)
          return;

        if (FormattingDateTimePart != null)
          FormattingDateTimePart(this, e);
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }

      try
      {
        correspondControl = GetCorrespondingControl(e.DateTimePart);
        if (correspondControl == null || correspondControl.IsDisposed)
          return;
        if (e.ForeColor != Color.Empty && e.ForeColor != Color.Transparent && correspondControl.ForeColor != e.ForeColor)
          correspondControl.ForeColor = e.ForeColor;
        if (e.BackColor != Color.Empty && (e.BackColor != Color.Transparent || correspondControl is CheckBox) && correspondControl.BackColor != e.BackColor)
          correspondControl.BackColor = e.BackColor;
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Recolors every part, checkbox slot included, from its current parse state and selection.
    /// </summary>
    public virtual void ValidateDateTimePartFormat()
    {
      ValidateDateTimePartFormat(DateTimeParts.Day);
      ValidateDateTimePartFormat(DateTimeParts.Hour);
      ValidateDateTimePartFormat(DateTimeParts.Minute);
      ValidateDateTimePartFormat(DateTimeParts.Month);
      ValidateDateTimePartFormat(DateTimeParts.None);
      ValidateDateTimePartFormat(DateTimeParts.Period);
      ValidateDateTimePartFormat(DateTimeParts.Second);
      ValidateDateTimePartFormat(DateTimeParts.Year);
    }

    public virtual void ValidateDateTimePartFormat(DateTimeParts dtPart)
    {
      // Empty or hidden parts count as parseable, so only text that cannot be read is shown in
      // ErrorColor.
      ValidateDateTimePartFormat(dtPart, !CanParseDateTimePart(dtPart));
    }

    protected virtual void ValidateDateTimePartFormat(DateTimeParts dtPart, bool hasError)
    {
      bool selected = SelectedDateTimePart == dtPart;
      Color backColor;

      // The checkbox slot may use a transparent background, while text boxes fall back to
      // SystemColors.Window for Empty or Transparent, since a standard TextBox does not accept a
      // transparent back color.
      if (dtPart == DateTimeParts.None)
      {
        backColor = Color.Transparent;

        if (DefaultDateTimePartBackColor != Color.Empty)
          backColor = DefaultDateTimePartBackColor;

        if (selected && SelectedDateTimePartBackColor != Color.Empty)
          backColor = SelectedDateTimePartBackColor;
      }
      else
      {
        backColor = SystemColors.Window;

        if (DefaultDateTimePartBackColor != Color.Empty && DefaultDateTimePartBackColor != Color.Transparent)
          backColor = DefaultDateTimePartBackColor;

        if (selected && SelectedDateTimePartBackColor != Color.Empty && SelectedDateTimePartBackColor != Color.Transparent)
          backColor = SelectedDateTimePartBackColor;
      }

      // Foreground is the control's ForeColor, or ErrorColor when the part has an error and
      // ErrorColor is neither Empty nor Transparent.
      Color foreColor = ForeColor;
      if (hasError && ErrorColor != Color.Empty && ErrorColor != Color.Transparent)
        foreColor = ErrorColor;

      OnFormattingDateTimePart(new FormattingDateTimePartEventArgs(dtPart, selected, hasError, foreColor, backColor));
    }

    /// <summary>
    /// Reads an AM/PM entry. Any integer is accepted, 0 meaning AM and every other number PM;
    /// otherwise the text must be a case-insensitive prefix of the culture's AM designator, tried
    /// first, or its PM designator, taken from the times 11:01 and 23:01. Empty text fails.
    /// </summary>
    protected virtual bool TryParsePeriod(string str, out bool? isAM)
    {
      isAM = null;
      if (string.IsNullOrEmpty(str))
        return false;

      int iTemp;
      if (int.TryParse(str, out iTemp))
      {
        isAM = iTemp == 0;
        return true;
      }

      string[] strPeriods = new string[] { new DateTime(2000, 1, 1, 11, 1, 1).ToString("tt"), new DateTime(2000, 1, 1, 23, 1, 1).ToString("tt") };

      if(!string.IsNullOrEmpty(str))
      {
        iTemp = 0;
        foreach(string period in strPeriods)
        {
          if (period.StartsWith(str, StringComparison.InvariantCultureIgnoreCase))
          {
            isAM = iTemp == 0;
            return true;
          }
          iTemp++;
        }
      }

      return false;
    }

    /// <summary>
    /// Numbers are always accepted and clamped to 1..12 (0 becomes 1, 15 becomes 12). Text is
    /// matched as a case-insensitive prefix against the culture's month names in order, so 'Ma'
    /// gives March (3) before May, and 'J' gives January.
    /// </summary>
    protected virtual bool TryParseMonth(string str, out int iMonth)
    {
      iMonth = -1;
      if (string.IsNullOrEmpty(str))
        return false;

      int int32Temp;
      if (int.TryParse(str, out int32Temp))
      {
        if (int32Temp < 1)
          int32Temp = 1;
        else if (int32Temp > 12)
          int32Temp = 12;

        iMonth = int32Temp;
        return true;
      }

      string[] strMonths = CultureInfo.CurrentCulture.DateTimeFormat.MonthNames;

      if (!string.IsNullOrEmpty(str))
      {
        int32Temp = 0;
        foreach(string month in strMonths)
        {
          if (month.StartsWith(str, StringComparison.InvariantCultureIgnoreCase))
          {
            iMonth = int32Temp + 1;
            return true;
          }
          int32Temp++;
        }
      }

      return false;
    }

    /// <summary>
    /// Accepts any integer text: negatives become 0 and values above 9999 become 9999, text shorter
    /// than three characters is expanded by the calendar's two-digit year rule, and a result below
    /// year 1 becomes 1. So '07' is expanded by the calendar while '007' stays year 7.
    /// </summary>
    protected virtual bool TryParseYear(string str, out int iYear)
    {
      iYear = -1;
      int int32Temp;

      if (!string.IsNullOrEmpty(str) && int.TryParse(str, out int32Temp))
      {
        iYear = int32Temp;

        if (iYear < 0)
          iYear = 0;
        else if (iYear > DateTime.MaxValue.Year)
          iYear = DateTime.MaxValue.Year;

        if (CurrentCalendar != null && str.Length < 3)
          iYear = CurrentCalendar.ToFourDigitYear(iYear);

        if (iYear < DateTime.MinValue.Year)
          iYear = DateTime.MinValue.Year;

        return true;
      }

      return false;
    }

    /// <summary>
    /// Builds a date from the visible boxes only. Returns true with null when nulls are allowed and
    /// every box is empty, and false when a visible box is empty or unreadable. Hidden parts
    /// default to 1 January 2000 at midnight, and every part is clamped into range before the
    /// DateTime is built.
    /// </summary>
    public virtual bool TryParseValue(out DateTime? dateTime)
    {
      dateTime = null;

      if (AllowNull && AreAllDateTimePartsEmpty)
        return true;
      if (!CanParseValue)
        return false;

      int iYear, iMonth, iDay;
      int iHour, iMinute, iSecond;
      bool isAM = true;

      // Midnight default: 0 in 24-hour mode, or 12 with AM in 12-hour mode, which
      // Convert12HourTo24 turns into 0.
      iHour = Is24Hour ? 0 : 12;
      iMinute = 0;
      iSecond = 0;
      isAM = true;

      iYear = 2000;
      iMonth = 1;
      iDay = 1;
      
      int tInt;
      if (flpDateTime.Controls.Contains(txtYear) && TryParseYear(txtYear.Text, out tInt))
        iYear = tInt;
      if (flpDateTime.Controls.Contains(txtMonth) && TryParseMonth(txtMonth.Text, out tInt))
        iMonth = tInt;
      // int.Parse cannot fail here, since CanParseValue already checked these boxes.
      if (flpDateTime.Controls.Contains(txtDay))
        iDay = int.Parse(txtDay.Text);
      if (flpDateTime.Controls.Contains(txtHour))
        iHour = int.Parse(txtHour.Text);
      if (flpDateTime.Controls.Contains(txtMinute))
        iMinute = int.Parse(txtMinute.Text);
      if (flpDateTime.Controls.Contains(txtSecond))
        iSecond = int.Parse(txtSecond.Text);
      bool? isAMTemp;
      // Without a visible period box isAM stays true, so a 12-hour format with no AM/PM reads
      // hours as morning.
      if (flpDateTime.Controls.Contains(txtPeriod) && TryParsePeriod(txtPeriod.Text, out isAMTemp))
        isAM = isAMTemp ?? false;

      if (Is24Hour)
      {
        if (iHour < 0)
          iHour = 0;
        else if (iHour > 23)
          iHour = 23;
      }
      else
        iHour = Convert12HourTo24(iHour, isAM);

      if (iMinute < 0)
        iMinute = 0;
      else if (iMinute > 59)
        iMinute = 59;

      if (iSecond < 0)
        iSecond = 0;
      else if (iSecond > 59)
        iSecond = 59;

      if (iYear < DateTime.MinValue.Year)
        iYear = DateTime.MinValue.Year;
      else if (iYear > DateTime.MaxValue.Year)
        iYear = DateTime.MaxValue.Year;

      if (iMonth < 1)
        iMonth = 1;
      else if (iMonth > 12)
        iMonth = 12;

      // The day is clamped last, to the chosen month's length: 31 in February 2001 becomes 28.
      if (iDay < 1)
        iDay = 1;
      else if (iDay > DateTime.DaysInMonth(iYear, iMonth))
        iDay = DateTime.DaysInMonth(iYear, iMonth);

      // Any exception from the DateTime constructor is reported and turns into a false result.
      try
      {
        dateTime = new DateTime(iYear, iMonth, iDay, iHour, iMinute, iSecond);
        return true;
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }

      return false;
    }

    /// <summary>
    /// Checks one part on its own: a hidden or empty box counts as parseable and the number is not
    /// range-checked, so '45' for Day passes.
    /// </summary>
    public virtual bool CanParseDateTimePart(DateTimeParts dtPart)
    {
      try
      {
        int iTemp;
        switch (dtPart)
        {
          case DateTimeParts.Year:
            if (flpDateTime.Controls.Contains(txtYear) && !string.IsNullOrEmpty(txtYear.Text) && !TryParseYear(txtYear.Text, out iTemp))
              return false;
            break;
          case DateTimeParts.Month:
            if (flpDateTime.Controls.Contains(txtMonth) && !string.IsNullOrEmpty(txtMonth.Text) && !TryParseMonth(txtMonth.Text, out iTemp))
              return false;
            break;
          case DateTimeParts.Day:
            if (flpDateTime.Controls.Contains(txtDay) && !string.IsNullOrEmpty(txtDay.Text) && !int.TryParse(txtDay.Text, out iTemp))
              return false;
            break;
          case DateTimeParts.Hour:
            if (flpDateTime.Controls.Contains(txtHour) && !string.IsNullOrEmpty(txtHour.Text) && !int.TryParse(txtHour.Text, out iTemp))
              return false;
            break;
          case DateTimeParts.Minute:
            if (flpDateTime.Controls.Contains(txtMinute) && !string.IsNullOrEmpty(txtMinute.Text) && !int.TryParse(txtMinute.Text, out iTemp))
              return false;
            break;
          case DateTimeParts.Second:
            if (flpDateTime.Controls.Contains(txtSecond) && !string.IsNullOrEmpty(txtSecond.Text) && !int.TryParse(txtSecond.Text, out iTemp))
              return false;
            break;
          case DateTimeParts.Period:
            bool? isAM;
            if (flpDateTime.Controls.Contains(txtPeriod) && !string.IsNullOrEmpty(txtPeriod.Text) && !TryParsePeriod(txtPeriod.Text, out isAM))
              return false;
            break;
        }

        return true;
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }

      return false;
    }

    /// <summary>
    /// Run by the date pad's Blank key; clears only when nulls are allowed. Setting Value to null
    /// blanks the boxes through SetControlDateTimePart, and if Value is already null, leftover text
    /// is reset box by box.
    /// </summary>
    protected virtual void ResetAllText()
    {
      if (!AllowNull)
        return;

      if (Value.HasValue)
        Value = null;
      else
        foreach (Control c in allDateTimeControls)
        {
          TextBox txt = c as TextBox;
          if (txt != null)
            txt.ResetText();
        }
    }

    /// <summary>
    /// Core edit handler, run on every text change (isEndEdit false) and when a box is left or
    /// Enter is pressed (true). It trims the text to the part's allowed length, drops digits that
    /// would pass the part's maximum and recolors; a complete row commits the part to Value at the
    /// end of an edit, a partial row only moves the list, and an emptied row clears Value.
    /// </summary>
    protected virtual void OnValidatingDateTimePart(TextBox txt, DateTimeParts dtPart, bool isEndEdit)
    {
      // Ignores the checkbox slot, text written by SetControlDateTimePart, and the text changes
      // this method makes itself.
      if (txt == null || txt.IsDisposed || dtPart == DateTimeParts.None || isSettingControlDateTimePart || isOnValidatingDateTimePart)
        return;

      string strText = txt.Text.Trim();
      int iValue = -1;
      int fix = -1;
      int limit = -1;
      int maxNumberDigits = -1;
      int oldSelStart = -1;

      isOnValidatingDateTimePart = true;
      try
      {
        bool? isAM;
        int int32Temp;
        int year, month;
        DateTime? value = Value;
        
        strText = txt.Text.Trim();
        oldSelStart = txt.SelectionStart;

        // iValue is -1 whenever the text is not a plain integer, such as a month name or AM/PM
        // text.
        if (!int.TryParse(strText, out iValue))
          iValue = -1;

        switch (dtPart)
        {
          // limit and fix are the smallest and largest valid numbers for the part, and
          // maxNumberDigits caps the text length; Year allows 4 characters within 1..9999.
          case DateTimeParts.Year:
            maxNumberDigits = 4;
            limit = DateTime.MinValue.Year;
            fix = DateTime.MaxValue.Year;
            break;

          case DateTimeParts.Month:
            // A typed month name keeps only three letters, so 'Janu' becomes 'Jan'; a number is
            // held to two digits within 1..12.
            if (iValue < 0)
            {
              maxNumberDigits = 3;
            }
            else
            {
              maxNumberDigits = 2;
              limit = 1;
              fix = 12;
            }
            break;

          case DateTimeParts.Day:
            maxNumberDigits = 2;
            limit = 1;
            // The day's maximum follows the month and year in the other boxes; without a readable
            // year, 2000 is used so February allows 29, and without a readable month the maximum
            // is 31.
            if (TryParseYear(txtYear.Text, out year) && int.TryParse(txtMonth.Text, out month))
              fix = DateTime.DaysInMonth(year, month);
            else if (int.TryParse(txtMonth.Text, out month))
              fix = DateTime.DaysInMonth(2000, month);
            else
              fix = 31;
            break;

          case DateTimeParts.Hour:
            maxNumberDigits = 2;
            if (Is24Hour)
            {
              limit = 0;
              fix = 23;
            }
            else
            {
              limit = 1;
              fix = 12;
            }
            break;

          case DateTimeParts.Minute:
          case DateTimeParts.Second:
            maxNumberDigits = 2;
            limit = 0;
            fix = 59;
            break;

          case DateTimeParts.Period:
            maxNumberDigits = 2;
            break;
        }

        // Over-long text keeps the characters just before the caret: Day '123' with the caret at
        // the end becomes '23' with the caret at 2; with the caret within the first two
        // characters, the leading characters are kept.
        if (maxNumberDigits > 0 && strText.Length > maxNumberDigits)
        {
          if (oldSelStart > maxNumberDigits)
          {
            strText = strText.Substring(oldSelStart - maxNumberDigits, maxNumberDigits);
            oldSelStart = maxNumberDigits;
          }
          else
            strText = strText.Substring(0, maxNumberDigits);

          if (!int.TryParse(strText, out iValue))
            iValue = -1;
        }

        // A number above the maximum keeps only the character just typed: Day '45' with the caret
        // after the 5 becomes '5', so typing starts a new number instead of being clamped.
        if (fix > 0 && iValue > fix)
        {
          if (oldSelStart > 0)
          {
            strText = strText.Substring(oldSelStart - 1, 1);
            if (oldSelStart > strText.Length)
              oldSelStart = strText.Length;
          }
          else
            strText = strText.Substring(0, 1);

          if (!int.TryParse(strText, out iValue))
            iValue = -1;
        }

        // This assignment raises TextChanged again, which isOnValidatingDateTimePart turns away.
        if (txt.Text != strText)
        {
          txt.Text = strText;

          if (oldSelStart <= txt.Text.Length)
            txt.SelectionStart = oldSelStart;
          else
            txt.SelectionStart = txt.Text.Length;
        }

        if (!int.TryParse(strText, out iValue))
          iValue = -1;

        // Non-numeric text is converted, month names to their number and AM/PM text to 0 or 1; a
        // year is always reparsed so two-digit years are expanded through the calendar.
        if (dtPart == DateTimeParts.Month && iValue < 0 && TryParseMonth(strText, out int32Temp))
          iValue = int32Temp;
        else if (dtPart == DateTimeParts.Year && TryParseYear(strText, out int32Temp))
          iValue = int32Temp;
        else if (dtPart == DateTimeParts.Period && iValue < 0 && TryParsePeriod(strText, out isAM))
          iValue = (isAM ?? false) ? 0 : 1;

        // The number, not the text, is clamped into limit..fix: Month '0' stays in the box but is
        // applied as 1.
        if (iValue >= 0 && limit >= 0 && iValue < limit)
          iValue = limit;
        if (iValue >= 0 && fix >= 0 && iValue > fix)
          iValue = fix;

        ParsingHandleControls();

        // Only a complete row changes Value, and only at the end of an edit; TryParseValue
        // supplies the other parts and ChangingDateTimeValue applies this part's clamped number.
        if (AreAllDateTimePartsEntered)
        {
          if (isEndEdit)
          {
            if (iValue >= 0 && TryParseValue(out value))
            {
              value = ChangingDateTimeValue(value, dtPart, iValue);
              if (value != Value)
                Value = value;
            }

            // Rewrites all boxes in their formats, for example '7' to '07' for an 'MM' month, and
            // realigns the list.
            if (CanParseValue)
            {
              SetControlDateTimePart();

              SelectDropDownItem();
            }
          }
        }
        else
        {
          // An emptied row clears Value at once, even in the middle of an edit.
          if (AreAllDateTimePartsEmpty && Value.HasValue)
            Value = null;

          if (isEndEdit && iValue >= 0)
          {
            // An incomplete row keeps its text; at the end of an edit the box shows the clamped
            // number, except Period, which keeps its designator text.
            if (txt.Text != iValue.ToString() && dtPart != DateTimeParts.Period)
              txt.Text = iValue.ToString();

            SelectDropDownItem(iValue);
          }
        }
      }
      finally
      {
        isOnValidatingDateTimePart = false;
      }
    }

    /// <summary>
    /// Recolors all seven boxes from their current text; empty text is not marked as an error.
    /// </summary>
    protected virtual void ParsingHandleControls()
    {
      ParsingHandleControls(txtYear, DateTimeParts.Year);
      ParsingHandleControls(txtMonth, DateTimeParts.Month);
      ParsingHandleControls(txtDay, DateTimeParts.Day);
      ParsingHandleControls(txtHour, DateTimeParts.Hour);
      ParsingHandleControls(txtMinute, DateTimeParts.Minute);
      ParsingHandleControls(txtSecond, DateTimeParts.Second);
      ParsingHandleControls(txtPeriod, DateTimeParts.Period);
    }

    /// <summary>
    /// Year is only checked as an integer here and Month accepts names; the outcome becomes the
    /// error flag passed to ValidateDateTimePartFormat.
    /// </summary>
    protected virtual void ParsingHandleControls(TextBox txt, DateTimeParts dtPart)
    {
      if (txt == null || txt.IsDisposed || dtPart == DateTimeParts.None)
        return;

      string strText = txt.Text;
      int iTemp;
      bool? isAM;
      bool bTemp = false;

      if (String.IsNullOrEmpty(strText))
        bTemp = true;
      else
        switch (dtPart)
        {
          case DateTimeParts.Year:
            bTemp = int.TryParse(strText, out iTemp);
            break;
          case DateTimeParts.Month:
            bTemp = TryParseMonth(strText, out iTemp);
            break;
          case DateTimeParts.Day:
            bTemp = int.TryParse(strText, out iTemp);
            break;
          case DateTimeParts.Hour:
            bTemp = int.TryParse(strText, out iTemp);
            break;
          case DateTimeParts.Minute:
            bTemp = int.TryParse(strText, out iTemp);
            break;
          case DateTimeParts.Second:
            bTemp = int.TryParse(strText, out iTemp);
            break;
          case DateTimeParts.Period:
            bTemp = TryParsePeriod(strText, out isAM);
            break;
        }

      ValidateDateTimePartFormat(dtPart, !bTemp);
    }

    /// <summary>
    /// Fills the list with candidate values for the selected part, each passed through
    /// FormattingDropDownText, then selects the entry matching the current text.
    /// </summary>
    public virtual void PopulateDropDownList()
    {
      DateTimeFormatInfo dateFormat = CultureInfo.CurrentCulture.DateTimeFormat;
      List<Item<string, int?>> items = new List<Item<string, int?>>();
      int year, month, days, hourIndex;
      Item<string, int?> pairA, pairB;
      bool update = false;

      switch (SelectedDateTimePart)
      {
        // The checkbox slot offers Empty (only when nulls are allowed) and day offsets from today:
        // -1, 0 and 1.
        case DateTimeParts.None:
          if (AllowNull)
            items.Add(OnFormattingDropDownText(SelectedDateTimePart, "Empty", null));
          items.Add(OnFormattingDropDownText(SelectedDateTimePart, "Yesterday", -1));
          items.Add(OnFormattingDropDownText(SelectedDateTimePart, "Today", 0));
          items.Add(OnFormattingDropDownText(SelectedDateTimePart, "Tomorrow", 1));
          break;

        case DateTimeParts.Year:
          // Years run from today's year minus halfNumOfYears to plus halfNumOfYears, cut to the
          // MinDate and MaxDate years.
          for (year = Math.Max(MinDate.Year, DateTime.Today.Year - halfNumOfYears); year <= Math.Min(MaxDate.Year, DateTime.Today.Year + halfNumOfYears); year++)
            items.Add(OnFormattingDropDownText(SelectedDateTimePart, string.Format("Year: {0}", year), year));
          break;

        case DateTimeParts.Month:
          for (month = 1; month <= 12; month++)
            items.Add(OnFormattingDropDownText(SelectedDateTimePart, string.Format("{0}", dateFormat.GetMonthName(month)), month));
          break;

        case DateTimeParts.Day:
          int month2;
          // The day count follows the other boxes as in OnValidatingDateTimePart: 29 for February
          // without a readable year, 31 without a readable month.
          if (TryParseYear(txtYear.Text, out year) && int.TryParse(txtMonth.Text, out month2))
            days = DateTime.DaysInMonth(year, month2);
          else if( int.TryParse(txtMonth.Text, out month2 ) )
            days = DateTime.DaysInMonth(2000, month2);
          else
            days = 31;
          for (int day = 1; day <= days; day++)
            items.Add(OnFormattingDropDownText(SelectedDateTimePart, string.Format("Day: {0}", day), day));
          break;

        case DateTimeParts.Hour:
          // 24-hour mode lists 0..23; 12-hour mode lists 1..12 and leaves AM/PM to the Period
          // part.
          if (Is24Hour)
          {
            for (hourIndex = 0; hourIndex <= 23; hourIndex++)
              items.Add(OnFormattingDropDownText(SelectedDateTimePart, string.Format("Hour: {0}", hourIndex), hourIndex));
          }
          else
            for (hourIndex = 1; hourIndex <= 12; hourIndex++)
              items.Add(OnFormattingDropDownText(SelectedDateTimePart, string.Format("Hour: {0}", hourIndex), hourIndex));
          break;

        case DateTimeParts.Minute:
          // With IncrementMinutesBy at 15 the list holds 0, 15, 30 and 45.
          for (hourIndex = 0; hourIndex <= 59; hourIndex += IncrementMinutesBy)
            items.Add(OnFormattingDropDownText(SelectedDateTimePart, string.Format("Minute: {0}", hourIndex), hourIndex));
          break;

        case DateTimeParts.Second:
          for (hourIndex = 0; hourIndex <= 59; hourIndex++)
            items.Add(OnFormattingDropDownText(SelectedDateTimePart, string.Format("Second: {0}", hourIndex), hourIndex));
          break;

        case DateTimeParts.Period:
          // The culture's AM and PM designators, valued 0 and 1 to match TryParsePeriod and
          // ChangingDateTimeValue.
          items.Add(OnFormattingDropDownText(SelectedDateTimePart, new DateTime(2000, 1, 1, 11, 1, 1).ToString("tt"), 0));
          items.Add(OnFormattingDropDownText(SelectedDateTimePart, new DateTime(2000, 1, 1, 23, 1, 1).ToString("tt"), 1));
          break;
      }

      // The list is replaced only when the count or any entry's text, colors, font or Tag differ,
      // so an unchanged list is not cleared and refilled on every call.
      if (lbDateTimeList.Items.Count != items.Count)
        update = true;
      else
        for (hourIndex = 0; hourIndex < items.Count; hourIndex++)
        {
          pairA = lbDateTimeList.Items[hourIndex] as Item<string, int?>;
          pairB = items[hourIndex];
          if (pairA != null && pairB != null &&
            pairA.BackColor == pairB.BackColor && pairA.ForeColor == pairB.ForeColor && pairA.Tag == pairB.Tag && pairA.TextFont == pairB.TextFont && pairA.Value == pairB.Value)
            continue;
          else
          {
            update = true;
            break;
          }
        }

      // BeginUpdate and EndUpdate suppress redrawing while entries are swapped, and finally keeps
      // them paired.
      if (update)
        lbDateTimeList.BeginUpdate();
      try
      {
        if (update)
        {
          lbDateTimeList.Items.Clear();
          lbDateTimeList.Items.AddRange(items.ToArray());
        }
      }
      finally
      {
        if (update)
          lbDateTimeList.EndUpdate();
      }

      // The selection is refreshed even when the entries are unchanged, since the box text may
      // have changed.
      SelectDropDownItem();

      items = null;
    }

    /// <summary>
    /// Lets handlers rename an entry; the entry keeps the value created here, because
    /// CorrespondingValue cannot be set from outside.
    /// </summary>
    protected virtual Item<string, int?> OnFormattingDropDownText(DateTimeParts dtPart, string text, int? correspondingValue)
    {
      FormattingDropDownTextEventArgs e = new FormattingDropDownTextEventArgs(dtPart, text, correspondingValue);

      if (FormattingDropDownText != null)
        FormattingDropDownText(this, e);

      return new Item<string, int?>(e.Text ?? string.Empty, e.CorrespondingValue);
    }

    /// <summary>
    /// Derives the list value from the selected box's text and selects the matching entry: empty
    /// text selects a null entry, and unreadable text leaves the selection alone. For the checkbox
    /// slot the value is Value's day offset from today.
    /// </summary>
    public virtual void SelectDropDownItem()
    {
      int iTemp;
      bool? iTemp2;
      int? itemTag = default(int?);
      switch (SelectedDateTimePart)
      {
        case DateTimeParts.None:
          if (AreAllDateTimePartsEmpty)
            itemTag = null;
          else if (Value.HasValue)
            itemTag = (Value.Value.Date - DateTime.Today).Days;
          else
            return;
          break;

        case DateTimeParts.Year:
          if (string.IsNullOrEmpty(txtYear.Text))
            itemTag = null;
          else if (TryParseYear(txtYear.Text, out iTemp))
            itemTag = iTemp;
          else
            return;
          break;

        case DateTimeParts.Month:
          if (string.IsNullOrEmpty(txtMonth.Text))
            itemTag = null;
          else if (TryParseMonth(txtMonth.Text, out iTemp))
            itemTag = iTemp;
          else
            return;
          break;

        case DateTimeParts.Day:
          if (string.IsNullOrEmpty(txtDay.Text))
            itemTag = null;
          else if (int.TryParse(txtDay.Text, out iTemp))
            itemTag = iTemp;
          else
            return;
          break;

        case DateTimeParts.Hour:
          if (string.IsNullOrEmpty(txtHour.Text))
            itemTag = null;
          else if (int.TryParse(txtHour.Text, out iTemp))
            itemTag = iTemp;
          else
            return;
          break;

        case DateTimeParts.Minute:
          if (string.IsNullOrEmpty(txtMinute.Text))
            itemTag = null;
          else if (int.TryParse(txtMinute.Text, out iTemp))
            itemTag = iTemp;
          else
            return;
          break;

        case DateTimeParts.Second:
          if (string.IsNullOrEmpty(txtSecond.Text))
            itemTag = null;
          else if (int.TryParse(txtSecond.Text, out iTemp))
            itemTag = iTemp;
          else
            return;
          break;

        // Period maps AM to 0 and PM to 1.
        case DateTimeParts.Period:
          if (string.IsNullOrEmpty(txtPeriod.Text))
            itemTag = null;
          else if (TryParsePeriod(txtPeriod.Text, out iTemp2))
            itemTag = (iTemp2 ?? false) ? 0 : 1;
          else
            return;
          break;

        default:
          return;
      }

      SelectDropDownItem(itemTag);
    }

    /// <summary>
    /// Same mapping from a DateTime; in 12-hour mode the hour is converted, so 15:00 selects 3.
    /// </summary>
    public virtual void SelectDropDownItem(DateTime? dtValue)
    {
      int? itemTag = default(int?);
      if (!dtValue.HasValue)
        itemTag = null;
      else
        switch (SelectedDateTimePart)
        {
          case DateTimeParts.None:
            itemTag = (dtValue.Value.Date - DateTime.Today).Days;
            break;

          case DateTimeParts.Year:
            itemTag = dtValue.Value.Year;
            break;

          case DateTimeParts.Month:
            itemTag = dtValue.Value.Month;
            break;

          case DateTimeParts.Day:
            itemTag = dtValue.Value.Day;
            break;

          case DateTimeParts.Hour:
            if (Is24Hour)
              itemTag = dtValue.Value.Hour;
            else
              itemTag = Convert24HourTo12(dtValue.Value.Hour);
            break;

          case DateTimeParts.Minute:
            itemTag = dtValue.Value.Minute;
            break;

          case DateTimeParts.Second:
            itemTag = dtValue.Value.Second;
            break;

          case DateTimeParts.Period:
            itemTag = dtValue.Value.Hour >= 12 ? 1 : 0;
            break;

          default:
            return;
        }

      SelectDropDownItem(itemTag);
    }

    /// <summary>
    /// Selects the first entry whose Tag equals itemTag (null matches null), or clears the
    /// selection when none does; isSelectingDropDownItem marks the change as made by code for
    /// lbDateTimeList_SelectedIndexChanged.
    /// </summary>
    protected virtual void SelectDropDownItem(int? itemTag)
    {
      bool foundItem = false;
      int index = -1;

      foreach (Item<string, int?> item in lbDateTimeList.Items)
      {
        index++;
        if (item.Tag == itemTag)
        {
          foundItem = true;
          break;
        }
      }

      isSelectingDropDownItem = true;
      try
      {
        if (foundItem)
        {
          if (lbDateTimeList.SelectedIndex != index)
            lbDateTimeList.SelectedIndex = index;
        }
        else if (lbDateTimeList.SelectedIndex >= 0)
          lbDateTimeList.SelectedIndex = -1;
      }
      finally
      {
        isSelectingDropDownItem = false;
      }
    }

    /// <summary>
    /// Returns dtValue with one part replaced by iValue, clamped into range, and the day adjusted
    /// so the result exists; a null dtValue starts from the current time, and a part without a
    /// value leaves dtValue unchanged.
    /// </summary>
    protected virtual DateTime? ChangingDateTimeValue(DateTime? dtValue, DateTimeParts dtPart, int? iValue)
    {
      int int32Temp = 0;
      DateTime dtTime = dtValue ?? DateTime.Now;

      switch (dtPart)
      {
        case DateTimeParts.None:
          // Checkbox slot: no value clears the date, and a value is an offset in days from now, so
          // 1 gives this time tomorrow.
          if (!iValue.HasValue && dtValue.HasValue)
            return null;
          else if (iValue.HasValue)
            return DateTime.Now.AddDays(iValue.Value);
          break;

        case DateTimeParts.Year:
          if (iValue.HasValue)
          {
            if (iValue < DateTime.MinValue.Year)
              iValue = DateTime.MinValue.Year;
            if (iValue > DateTime.MaxValue.Year)
              iValue = DateTime.MaxValue.Year;
            // 29 February moved to a non-leap year becomes the 28th.
            if (!DateTime.IsLeapYear(iValue.Value) && dtTime.Month == 2 && dtTime.Day == 29)
              int32Temp = -1;
            return new DateTime(iValue.Value, dtTime.Month, dtTime.Day + int32Temp, dtTime.Hour, dtTime.Minute, dtTime.Second, dtTime.Millisecond);
          }
          break;

        case DateTimeParts.Month:
          if (iValue.HasValue)
          {
            if (iValue < 1)
              iValue = 1;
            if (iValue > 12)
              iValue = 12;
            // A day past the new month's length is pulled back: 31 January set to month 4 gives 30
            // April.
            if (dtTime.Day > DateTime.DaysInMonth(dtTime.Year, iValue.Value))
              int32Temp = -(dtTime.Day - DateTime.DaysInMonth(dtTime.Year, iValue.Value));
            return new DateTime(dtTime.Year, iValue.Value, dtTime.Day + int32Temp, dtTime.Hour, dtTime.Minute, dtTime.Second, dtTime.Millisecond);
          }
          break;

        case DateTimeParts.Day:
          if (iValue.HasValue)
          {
            if (iValue < 1)
              iValue = 1;
            // A day past the month's length becomes its last day, so 31 in a 30-day month gives
            // 30.
            if (iValue.Value > DateTime.DaysInMonth(dtTime.Year, dtTime.Month))
              int32Temp = -(iValue.Value - DateTime.DaysInMonth(dtTime.Year, dtTime.Month));
            return new DateTime(dtTime.Year, dtTime.Month, iValue.Value + int32Temp, dtTime.Hour, dtTime.Minute, dtTime.Second, dtTime.Millisecond);
          }
          break;

        case DateTimeParts.Hour:
          if (iValue.HasValue)
            if (Is24Hour)
            {
              if (iValue < 0)
                iValue = 0;
              if (iValue > 23)
                iValue = 23;
              return new DateTime(dtTime.Year, dtTime.Month, dtTime.Day, iValue.Value, dtTime.Minute, dtTime.Second, dtTime.Millisecond);
            }
            else
            {
              // In 12-hour mode the current AM/PM half is kept: entering 3 on a PM time gives
              // 15:00.
              iValue = Convert12HourTo24(iValue ?? 0, dtTime.Hour < 12);
              return new DateTime(dtTime.Year, dtTime.Month, dtTime.Day, iValue.Value, dtTime.Minute, dtTime.Second, dtTime.Millisecond);
            }
          break;

        case DateTimeParts.Minute:
          if (iValue.HasValue)
          {
            if (iValue < 0)
              iValue = 0;
            if (iValue > 59)
              iValue = 59;
            return new DateTime(dtTime.Year, dtTime.Month, dtTime.Day, dtTime.Hour, iValue.Value, dtTime.Second, dtTime.Millisecond);
          }
          break;

        case DateTimeParts.Second:
          if (iValue.HasValue)
          {
            if (iValue < 0)
              iValue = 0;
            if (iValue > 59)
              iValue = 59;
            return new DateTime(dtTime.Year, dtTime.Month, dtTime.Day, dtTime.Hour, dtTime.Minute, iValue.Value, dtTime.Millisecond);
          }
          break;

        case DateTimeParts.Period:
          if (iValue.HasValue)
          {
            if (iValue < 0)
              iValue = 0;
            if (iValue > 1)
              iValue = 1;
            // Period 0 means AM and 1 PM; switching moves the hour by 12, so 15:00 with 0 gives
            // 03:00, while an unchanged half leaves the hour alone.
            if (dtTime.Hour >= 12 && iValue.Value == 0)
              int32Temp = -12;
            else if (dtTime.Hour < 12 && iValue.Value == 1)
              int32Temp = 12;
            return new DateTime(dtTime.Year, dtTime.Month, dtTime.Day, dtTime.Hour + int32Temp, dtTime.Minute, dtTime.Second, dtTime.Millisecond);
          }
          break;
      }

      return dtValue;
    }

    /// <summary>
    /// Remembers the drop-down's height after a resize so AutoResizeControl can restore it; heights
    /// set while ValidateLayout runs or while the drop-down is hidden are not kept.
    /// </summary>
    protected virtual void flpDropDown_SizeChanged(object sender, EventArgs e)
    {
      try
      {
        if (!isValidatingLayout && ShowDropDown)
          dropDownExpandedHeight = flpDrowDown.Height;
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Applies a list pick. For the checkbox slot, Value becomes null or now plus the chosen day
    /// offset; for a text box, the value is formatted into the box, whose TextChanged validates it
    /// without committing, so Value changes once the box is left or Enter is pressed.
    /// </summary>
    protected virtual void lbDateTimeList_SelectedIndexChanged(object sender, EventArgs e)
    {
      try
      {
        int? itemTag = null;

        if (isSelectingDropDownItem)
          return;

        Item<string, int?> seItem;
        // A cleared selection is not a pick; the list is realigned with the text instead.
        if ((lbDateTimeList.SelectedIndex < 0 ? null : lbDateTimeList.SelectedItem as Item<string, int?>) == null)
          SelectDropDownItem();
        else
        {
          seItem = lbDateTimeList.SelectedItem as Item<string, int?>;
          itemTag = seItem.Tag;
          if (SelectedDateTimePart == DateTimeParts.None)
            if (!itemTag.HasValue)
              Value = null;
            else
              Value = DateTime.Now.AddDays(itemTag.Value);
          else
          {
            TextBox selTxt = SelectedTextBox;
            if (selTxt != null)
            {
              string newTxt = GetDateTimePartFormatted(itemTag, SelectedDateTimePart, Convert.ToString(selTxt.Tag));
              if (selTxt.Text != newTxt)
                selTxt.Text = newTxt;
            }
          }
        }
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Every size change refits the content; with AutoResize on, the control's height may be
    /// changed again inside this call.
    /// </summary>
    protected override void OnSizeChanged(EventArgs e)
    {
      base.OnSizeChanged(e);
      try
      {
        if (AutoResize)
          AutoResizeControl();
        else
          ResizeControlsEssential();
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Checking restores the last non-null value; unchecking clears Value only when nulls are
    /// allowed, otherwise Value keeps its date while the box stays unchecked.
    /// </summary>
    protected virtual void chk_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        if (chk.Checked)
        {
          if (!Value.HasValue)
            Value = lastValue;
        }
        else if (!chk.Checked && Value.HasValue && AllowNull)
          Value = null;
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Commits the box being left by mapping the sender to its part and validating with isEndEdit
    /// true; if that throws, the boxes and list are rewritten from the current Value so no
    /// half-edited text remains.
    /// </summary>
    protected virtual void txtControl_Leave(object sender, EventArgs e)
    {
      try
      {
        if (sender == txtYear)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Year, true);
        else if (sender == txtMonth)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Month, true);
        else if (sender == txtDay)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Day, true);
        else if (sender == txtHour)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Hour, true);
        else if (sender == txtMinute)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Minute, true);
        else if (sender == txtSecond)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Second, true);
        else if (sender == txtPeriod)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Period, true);
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);

        try
        {
          SetControlDateTimePart();
          SelectDropDownItem();
        }
        catch (Exception exSub)
        {
          OnErrorOccurred(exSub);
        }
      }
    }

    /// <summary>
    /// Validates on every keystroke without committing, trimming and recoloring the box as it is
    /// typed into.
    /// </summary>
    protected virtual void txtControl_TextChanged(object sender, EventArgs e)
    {
      try
      {
        if (sender == txtYear)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Year, false);
        else if (sender == txtMonth)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Month, false);
        else if (sender == txtDay)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Day, false);
        else if (sender == txtHour)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Hour, false);
        else if (sender == txtMinute)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Minute, false);
        else if (sender == txtSecond)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Second, false);
        else if (sender == txtPeriod)
          OnValidatingDateTimePart((TextBox)sender, DateTimeParts.Period, false);
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Commits the selected box as if it had been left; nothing happens while the checkbox slot is
    /// selected.
    /// </summary>
    public virtual void CommitChanges()
    {
      if (SelectedDateTimePart != DateTimeParts.None)
        txtControl_Leave(SelectedTextBox, EventArgs.Empty);
    }

    /// <summary>
    /// Clamps to 1..12, then maps: 12 AM is 0, 12 PM is 12, and other PM hours add 12, so 3 PM
    /// gives 15.
    /// </summary>
    protected virtual int Convert12HourTo24(int hour, bool isAM)
    {
      if (hour < 1)
        hour = 1;
      else if (hour > 12)
        hour = 12;

      if (isAM)
      {
        if (hour == 12)
          return 0;
        else
          return hour;
      }
      else
      {
        if (hour == 12)
          return 12;
        else
          return hour + 12;
      }
    }

    protected virtual int Convert24HourTo12(int hour)
    {
      bool dummy;
      return Convert24HourTo12(hour, out dummy);
    }

    /// <summary>
    /// Clamps to 0..23, then maps 0 to 12 AM, 12 to 12 PM and 13..23 to 1..11 PM.
    /// </summary>
    protected virtual int Convert24HourTo12(int hour, out bool isAM)
    {
      if (hour < 0)
        hour = 0;
      else if (hour > 23)
        hour = 23;

      if (hour < 12)
      {
        isAM = true;
        if (hour == 0)
          return 12;
        else
          return hour;
      }
      else
      {
        isAM = false;
        if (hour == 12)
          return 12;
        else
          return hour - 12;
      }
    }

    /// <summary>
    /// Keyboard handling for the boxes: Up/Down step the selected part, Left at the start or Right
    /// at the end of a box moves to the previous or next control, and Enter commits the box.
    /// </summary>
    protected virtual void txtControl_KeyDown(object sender, KeyEventArgs e)
    {
      try
      {
        if (e.Handled || !(sender is TextBox))
          return;

        int iTemp, intTemp = 0; 
        int? itemTag = null;
        bool? isAM = null;
        string strTemp;

        TextBox txt = GetCorrespondingControl(SelectedDateTimePart) as TextBox;

        if (txt != null)
        {
          if (e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
          {
            // Up/Down follow the list when it is shown, Up moving to the entry above, a smaller
            // value; without the list, Up increases.
            intTemp = 0;
            if (EnableDateTimeList)
              intTemp = e.KeyCode == Keys.Up ? -1 : 1;
            else
              intTemp = e.KeyCode == Keys.Up ? 1 : -1;

            switch (SelectedDateTimePart)
            {
              case DateTimeParts.Year:
                // An empty box starts from MinDate's part when stepping up and from MaxDate's part
                // when stepping down.
                if (string.IsNullOrEmpty(txt.Text))
                  itemTag = intTemp > 0 ? MinDate.Year : MaxDate.Year;
                else if (TryParseYear(txt.Text, out iTemp))
                  itemTag = iTemp + intTemp;
                break;

              case DateTimeParts.Month:
                if (string.IsNullOrEmpty(txt.Text))
                  itemTag = intTemp > 0 ? MinDate.Month : MaxDate.Month;
                else if (TryParseMonth(txt.Text, out iTemp))
                  itemTag = iTemp + intTemp;
                break;

              case DateTimeParts.Day:
                if (string.IsNullOrEmpty(txt.Text))
                  itemTag = intTemp > 0 ? MinDate.Day : MaxDate.Day;
                else if (int.TryParse(txt.Text, out iTemp))
                  itemTag = iTemp + intTemp;
                break;

              case DateTimeParts.Hour:
                if (string.IsNullOrEmpty(txt.Text))
                {
                  itemTag = intTemp > 0 ? MinDate.Hour : MaxDate.Hour;
                  // MinDate and MaxDate hours are 24-hour values, so in 12-hour mode hour 23
                  // becomes 11 and 0 becomes 12.
                  if (!Is24Hour)
                    itemTag = Convert24HourTo12(itemTag.Value);
                }
                else if (int.TryParse(txt.Text, out iTemp))
                  itemTag = iTemp + intTemp;
                break;

              case DateTimeParts.Minute:
                if (string.IsNullOrEmpty(txt.Text))
                  itemTag = intTemp > 0 ? MinDate.Minute : MaxDate.Minute;
                else if (int.TryParse(txt.Text, out iTemp))
                {
                  // Steps snap to the minute grid: with a step of 5 and text 7, stepping +1 gives
                  // 7 + 5 - 2 = 10 and stepping -1 gives 7 - 5 - 2 = 0.
                  intTemp *= IncrementMinutesBy;
                  if (IncrementMinutesBy > 1 && iTemp % IncrementMinutesBy != 0)
                    intTemp -= iTemp % IncrementMinutesBy;
                  itemTag = iTemp + intTemp;
                }
                break;

              case DateTimeParts.Second:
                if (string.IsNullOrEmpty(txt.Text))
                  itemTag = intTemp > 0 ? MinDate.Second : MaxDate.Second;
                else if (int.TryParse(txt.Text, out iTemp))
                  itemTag = iTemp + intTemp;
                break;

              // Up/Down toggle the period: AM, or the number 0, gives 1 (PM), and PM gives 0; an
              // empty box gets 1 when the step is not positive, else 0.
              case DateTimeParts.Period:
                if (string.IsNullOrEmpty(txt.Text))
                  itemTag = intTemp <= 0 ? 1 : 0;
                else if (TryParsePeriod(txt.Text, out isAM))
                  itemTag = isAM != false ? 1 : 0;
                break;
            }

            if (itemTag.HasValue)
            {
              // Formatting goes through ChangingDateTimeValue, which clamps the stepped value, so
              // stepping past a limit gives the same text and the key is left unhandled.
              strTemp = GetDateTimePartFormatted(itemTag, SelectedDateTimePart, Convert.ToString(txt.Tag));
              if (txt.Text != strTemp)
              {
                e.Handled = true;
                txt.Text = strTemp;
                SelectDropDownItem(itemTag);
              }
            }
            return;
          }
        }

        // SendKeys moves focus by simulating Shift+Tab or Tab, so the tab order ValidateLayout
        // assigned decides where focus lands.
        if (e.KeyCode == Keys.Left && txt.SelectionLength == 0 && txt.SelectionStart == 0)
        {
          SendKeys.Send("+{TAB}");
          e.Handled = true;
        }
        else if (e.KeyCode == Keys.Right && txt.SelectionLength == 0 && txt.SelectionStart == txt.Text.Length)
        {
          SendKeys.Send("{TAB}");
          e.Handled = true;
        }
        else if (e.KeyCode == Keys.Return)
        {
          txtControl_Leave(sender, e);
          e.Handled = true;
        }
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Marks the entered control's part as selected and selects its text, then queues
    /// CheckSelectAllText to run after the focus change has been processed.
    /// </summary>
    protected virtual void control_Enter(object sender, EventArgs e)
    {
      try
      {
        if (sender == chk)
          SelectedDateTimePart = DateTimeParts.None;
        else if (sender == txtYear)
        {
          SelectedDateTimePart = DateTimeParts.Year;
          txtYear.SelectAll();
          BeginInvokeCheckSelectAllText(txtYear);
        }
        else if (sender == txtMonth)
        {
          SelectedDateTimePart = DateTimeParts.Month;
          txtMonth.SelectAll();
          BeginInvokeCheckSelectAllText(txtMonth);
        }
        else if (sender == txtDay)
        {
          SelectedDateTimePart = DateTimeParts.Day;
          txtDay.SelectAll();
          BeginInvokeCheckSelectAllText(txtDay);
        }
        else if (sender == txtHour)
        {
          SelectedDateTimePart = DateTimeParts.Hour;
          txtHour.SelectAll();
          BeginInvokeCheckSelectAllText(txtHour);
        }
        else if (sender == txtMinute)
        {
          SelectedDateTimePart = DateTimeParts.Minute;
          txtMinute.SelectAll();
          BeginInvokeCheckSelectAllText(txtMinute);
        }
        else if (sender == txtSecond)
        {
          SelectedDateTimePart = DateTimeParts.Second;
          txtSecond.SelectAll();
          BeginInvokeCheckSelectAllText(txtSecond);
        }
        else if (sender == txtPeriod)
        {
          SelectedDateTimePart = DateTimeParts.Period;
          txtPeriod.SelectAll();
          BeginInvokeCheckSelectAllText(txtPeriod);
        }
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// On the first click into a box with no selection, select-all is queued with BeginInvoke so it
    /// runs after the click's own processing; further clicks in the same box leave the caret alone.
    /// </summary>
    protected virtual void txtControl_Click(object sender, EventArgs e)
    {
      try
      {
        TextBox txt = sender as TextBox;

        if (txt == null || txt == lastClickedTextBox)
          return;

        lastClickedTextBox = txt;

        if (txt.SelectionLength == 0)
          BeginInvokeSelectAllText(txt);
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Posts SelectAllText to the control's message queue; nothing is queued once the control is
    /// disposed.
    /// </summary>
    protected void BeginInvokeSelectAllText(TextBox txt)
    {
      if (IsDisposed)
        return;

      BeginInvoke(new EventHandler<EventArgs<TextBox>>(SelectAllText), this, new EventArgs<TextBox>(txt));
    }

    protected virtual void SelectAllText(object sender, EventArgs<TextBox> e)
    {
      try
      {
        // The box may have been disposed or emptied before the queued call runs.
        if (e == null || e.Tag == null || e.Tag.IsDisposed || e.Tag.Text.Length == 0)
          return;

        e.Tag.SelectAll();
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    protected void BeginInvokeCheckSelectAllText(TextBox txt)
    {
      if (IsDisposed)
        return;

      BeginInvoke(new EventHandler<EventArgs<TextBox>>(CheckSelectAllText), this, new EventArgs<TextBox>(txt));
    }

    /// <summary>
    /// If the selection made in control_Enter is still in place when this queued call runs, the box
    /// is recorded as last clicked, so txtControl_Click will not queue another select-all for it.
    /// </summary>
    protected virtual void CheckSelectAllText(object sender, EventArgs<TextBox> e)
    {
      try
      {
        if (e == null || e.Tag == null || e.Tag.IsDisposed || e.Tag.Text.Length == 0)
          return;

        if (e.Tag.SelectionLength > 0)
          lastClickedTextBox = e.Tag;
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Maps a part to its control: None to the checkbox, every other part to its text box.
    /// </summary>
    protected Control GetCorrespondingControl(DateTimeParts dtPart)
    {
      switch (dtPart)
      {
        case DateTimeParts.None:
          return chk;
        case DateTimeParts.Year:
          return txtYear;
        case DateTimeParts.Month:
          return txtMonth;
        case DateTimeParts.Day:
          return txtDay;
        case DateTimeParts.Hour:
          return txtHour;
        case DateTimeParts.Minute:
          return txtMinute;
        case DateTimeParts.Second:
          return txtSecond;
        case DateTimeParts.Period:
          return txtPeriod;
      }

      return null;
    }

    /// <summary>
    /// Label rectangle for one part, above its box: starts at the row's left edge plus the box
    /// offset, is as wide as the box, and fills the label strip height. Null when labels are hidden
    /// or the part is not in the row.
    /// </summary>
    protected RectangleF? GetLabelPaintRegion(DateTimeParts dtPart)
    {
      Control txt = GetCorrespondingControl(dtPart);
      if (!ShowLabels || txt == null || !flpDateTime.Controls.Contains(txt))
        return null;
      return new RectangleF(
        txt.Location.X + flpDateTime.Location.X, flpDateTime.Padding.Top,
        txt.Width - 1, GetPreferredLabelHeight() - flpDateTime.Padding.Top - 1
      );
    }

    /// <summary>
    /// Full-width label strip, used to invalidate all labels at once when the selection moves.
    /// </summary>
    protected RectangleF? GetLabelPaintRegion()
    {
      if (!ShowLabels)
        return null;
      return new RectangleF(
        0, flpDateTime.Padding.Top, Width, GetPreferredLabelHeight() - flpDateTime.Padding.Top - 1
      );
    }

    /// <summary>
    /// The checkbox slot is painted with empty text, which the default painter skips, but a
    /// PaintLabel handler still receives it.
    /// </summary>
    protected virtual void OnPaintLabels(Graphics g)
    {
      OnPaintLabel(g, DateTimeParts.Year, labelYearText);
      OnPaintLabel(g, DateTimeParts.Month, labelMonthText);
      OnPaintLabel(g, DateTimeParts.Day, labelDayText);
      OnPaintLabel(g, DateTimeParts.Hour, labelHourText);
      OnPaintLabel(g, DateTimeParts.Minute, labelMinuteText);
      OnPaintLabel(g, DateTimeParts.Second, labelSecondText);
      OnPaintLabel(g, DateTimeParts.Period, labelPeriodText);
      OnPaintLabel(g, DateTimeParts.None, string.Empty);
    }

    protected virtual void OnPaintLabel(Graphics g, DateTimeParts dtPart, string text)
    {
      RectangleF? rect = GetLabelPaintRegion(dtPart);
      if (rect.HasValue)
      {
        StringFormat sFormat;

        using (sFormat = new StringFormat())
        {
          sFormat.Alignment = StringAlignment.Center;
          sFormat.LineAlignment = StringAlignment.Center;
          sFormat.Trimming = StringTrimming.EllipsisCharacter;

          Font tFont = null;
          // The selected part's label is underlined with a temporary font, disposed in finally.
          if (SelectedDateTimePart == dtPart && LabelFont.Style != FontStyle.Underline)
            tFont = new Font(LabelFont, LabelFont.Style | FontStyle.Underline);

          try
          {
            // Handlers receive the computed rectangle, font and colors and may change them before
            // the default painter runs.
            PaintLabelEventArgs e = new PaintLabelEventArgs(g, dtPart, text, tFont ?? LabelFont, LabelForeColor, LabelBackColor, rect.Value, null);
            try
            {
              if (PaintLabel != null)
                PaintLabel(this, e);
            }
            catch (Exception exSub)
            {
              OnErrorOccurred(exSub);
            }

            if (!e.Handled)
              e.PaintLabel();
          }
          finally
          {
            if (tFont != null && !tFont.IsSystemFont)
              tFont.Dispose();
            tFont = null;
          }
        }
      }
    }

    /// <summary>
    /// Labels are drawn on the control's own surface after the base paint, in the strip the top
    /// padding reserves.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);

      try
      {
        if (ShowLabels)
          OnPaintLabels(e.Graphics);
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// While WinForms scales the control, the autoResize field is switched off directly, raising no
    /// event, so OnSizeChanged only lays out the children instead of refitting the height; it is
    /// restored afterwards even if scaling throws.
    /// </summary>
    protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
    {
      try
      {
        bool oldAutoResize = AutoResize;

        if (!factor.IsEmpty && (factor.Width != 1 || factor.Height != 1))
        {
          autoResize = false;
          try
          {
            base.ScaleControl(factor, specified);
          }
          finally
          {
            autoResize = oldAutoResize;
          }
        }
        else
          base.ScaleControl(factor, specified);
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Date pad actions by key value, compared case-insensitively: Blank clears when nulls are
    /// allowed, and Yesterday, Today and Tomorrow set Value to the current time shifted by -1, 0 or
    /// +1 day, which the Value setter then clamps.
    /// </summary>
    protected virtual void keyboardControlDate_KeyboardKeyClick(object sender, HelperLibrary.Keyboard.KeyboardEventArgs e)
    {
      try
      {
        if (string.Compare(e.KeyboardKey.Value, "Blank", true) == 0)
          ResetAllText();
        else if (string.Compare(e.KeyboardKey.Value, "Yesterday", true) == 0)
          Value = DateTime.Now.AddDays(-1.00);
        else if (string.Compare(e.KeyboardKey.Value, "Tomorrow", true) == 0)
          Value = DateTime.Now.AddDays(1.00);
        else if (string.Compare(e.KeyboardKey.Value, "Today", true) == 0)
          Value = DateTime.Now;
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Numeric pad: Clear empties the selected box; any other key focuses the box and types the
    /// key's Value, or its Text when Value is null, through SendKeys, so the usual TextChanged
    /// validation follows. Nothing happens while the checkbox slot is selected.
    /// </summary>
    protected virtual void keyboardControlNumeric_KeyboardKeyClick(object sender, HelperLibrary.Keyboard.KeyboardEventArgs e)
    {
      try
      {
        TextBox txt = GetCorrespondingControl(SelectedDateTimePart) as TextBox;

        if (txt != null)
        {
          if (string.Compare(e.KeyboardKey.Value, "Clear", true) == 0)
            txt.ResetText();
          else
          {
            if (!txt.Focused)
              txt.Focus();

            if (e.KeyboardKey.Value != null)
              SendKeys.Send(e.KeyboardKey.Value);
            else if (e.KeyboardKey.Text != null)
              SendKeys.Send(e.KeyboardKey.Text);
          }
        }
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Yesterday and Tomorrow keys are enabled only when the format shows a year, month or day
    /// part.
    /// </summary>
    protected virtual void keyboardControlDate_PaintKeyboardKey(object sender, HelperLibrary.Keyboard.KeyboardEventArgs e)
    {
      try
      {
        if (e.KeyboardKey == null)
          return;

        if (string.Compare(e.KeyboardKey.Value, "Yesterday", true) == 0)
          e.KeyboardKey.Enabled = IsAnyDatePartVisible;
        if (string.Compare(e.KeyboardKey.Value, "Tomorrow", true) == 0)
          e.KeyboardKey.Enabled = IsAnyDatePartVisible;
      }
      catch (Exception ex)
      {
        OnErrorOccurred(ex);
      }
    }

    /// <summary>
    /// Designer code between BeginInit and EndInit sets properties while layout is suspended, and
    /// EndInit validates the layout once.
    /// </summary>
    public void BeginInit()
    {
      SuspendLayout();
    }

    public void EndInit()
    {
      ResumeLayout();
    }

    /// <summary>
    /// Disposes designer components; the base call raises Disposed, which runs
    /// AdvDateTimePicker_Disposed for the remaining cleanup.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the child controls, puts the checkbox and boxes in flpDateTime and the list and
    /// keypads in flpDrowDown, and wires each box's TextChanged, Click, KeyDown, Leave and Enter
    /// events to shared handlers that tell the boxes apart by sender.
    /// </summary>
    private void InitializeComponent()
    {
      chk = new CheckBox();
      txtMonth = new TextBox();
      txtDay = new TextBox();
      txtYear = new TextBox();
      txtMinute = new TextBox();
      txtHour = new TextBox();
      txtPeriod = new TextBox();
      flpDateTime = new HelperLibrary.AdvControls.AdvFlowLayoutPanel();
      txtSecond = new TextBox();
      lbDateTimeList = new ListBox();
      flpDrowDown = new HelperLibrary.AdvControls.AdvFlowLayoutPanel();
      keyboardControlNumeric = new KeyboardControl();
      keyboardControlDate = new KeyboardControl();
      flpDateTime.SuspendLayout();
      flpDrowDown.SuspendLayout();
      SuspendLayout();
      // 
      // chk
      // 
      chk.CheckAlign = ContentAlignment.MiddleCenter;
      chk.Location = new Point(2, 3);
      chk.Margin = new Padding(1, 3, 3, 1);
      chk.Name = "chk";
      chk.Size = new Size(20, 19);
      chk.TabIndex = 0;
      chk.UseVisualStyleBackColor = true;
      chk.Enter += new EventHandler(control_Enter);
      chk.CheckedChanged += new EventHandler(chk_CheckedChanged);
      // 
      // txtMonth
      // 
      txtMonth.Location = new Point(25, 3);
      txtMonth.Margin = new Padding(0, 3, 0, 1);
      txtMonth.Name = "txtMonth";
      txtMonth.Size = new Size(35, 20);
      txtMonth.TabIndex = 1;
      txtMonth.Text = "18";
      txtMonth.TextAlign = HorizontalAlignment.Center;
      txtMonth.TextChanged += new EventHandler(txtControl_TextChanged);
      txtMonth.Click += new EventHandler(txtControl_Click);
      txtMonth.KeyDown += new KeyEventHandler(txtControl_KeyDown);
      txtMonth.Leave += new EventHandler(txtControl_Leave);
      txtMonth.Enter += new EventHandler(control_Enter);
      // 
      // txtDay
      // 
      txtDay.Location = new Point(60, 3);
      txtDay.Margin = new Padding(0, 3, 0, 1);
      txtDay.Name = "txtDay";
      txtDay.Size = new Size(35, 20);
      txtDay.TabIndex = 2;
      txtDay.Text = "5";
      txtDay.TextAlign = HorizontalAlignment.Center;
      txtDay.TextChanged += new EventHandler(txtControl_TextChanged);
      txtDay.Click += new EventHandler(txtControl_Click);
      txtDay.KeyDown += new KeyEventHandler(txtControl_KeyDown);
      txtDay.Leave += new EventHandler(txtControl_Leave);
      txtDay.Enter += new EventHandler(control_Enter);
      // 
      // txtYear
      // 
      txtYear.Location = new Point(95, 3);
      txtYear.Margin = new Padding(0, 3, 0, 1);
      txtYear.Name = "txtYear";
      txtYear.Size = new Size(49, 20);
      txtYear.TabIndex = 3;
      txtYear.Text = "1983";
      txtYear.TextAlign = HorizontalAlignment.Center;
      txtYear.TextChanged += new EventHandler(txtControl_TextChanged);
      txtYear.Click += new EventHandler(txtControl_Click);
      txtYear.KeyDown += new KeyEventHandler(txtControl_KeyDown);
      txtYear.Leave += new EventHandler(txtControl_Leave);
      txtYear.Enter += new EventHandler(control_Enter);
      // 
      // txtMinute
      // 
      txtMinute.Location = new Point(182, 3);
      txtMinute.Margin = new Padding(0, 3, 0, 1);
      txtMinute.Name = "txtMinute";
      txtMinute.Size = new Size(35, 20);
      txtMinute.TabIndex = 5;
      txtMinute.Text = "59";
      txtMinute.TextAlign = HorizontalAlignment.Center;
      txtMinute.TextChanged += new EventHandler(txtControl_TextChanged);
      txtMinute.Click += new EventHandler(txtControl_Click);
      txtMinute.KeyDown += new KeyEventHandler(txtControl_KeyDown);
      txtMinute.Leave += new EventHandler(txtControl_Leave);
      txtMinute.Enter += new EventHandler(control_Enter);
      // 
      // txtHour
      // 
      txtHour.Location = new Point(147, 3);
      txtHour.Margin = new Padding(3, 3, 0, 1);
      txtHour.Name = "txtHour";
      txtHour.Size = new Size(35, 20);
      txtHour.TabIndex = 4;
      txtHour.Text = "11";
      txtHour.TextAlign = HorizontalAlignment.Center;
      txtHour.TextChanged += new EventHandler(txtControl_TextChanged);
      txtHour.Click += new EventHandler(txtControl_Click);
      txtHour.KeyDown += new KeyEventHandler(txtControl_KeyDown);
      txtHour.Leave += new EventHandler(txtControl_Leave);
      txtHour.Enter += new EventHandler(control_Enter);
      // 
      // txtPeriod
      // 
      txtPeriod.Location = new Point(252, 3);
      txtPeriod.Margin = new Padding(0, 3, 0, 1);
      txtPeriod.Name = "txtPeriod";
      txtPeriod.Size = new Size(35, 20);
      txtPeriod.TabIndex = 7;
      txtPeriod.Text = "AM";
      txtPeriod.TextAlign = HorizontalAlignment.Center;
      txtPeriod.TextChanged += new EventHandler(txtControl_TextChanged);
      txtPeriod.Click += new EventHandler(txtControl_Click);
      txtPeriod.KeyDown += new KeyEventHandler(txtControl_KeyDown);
      txtPeriod.Leave += new EventHandler(txtControl_Leave);
      txtPeriod.Enter += new EventHandler(control_Enter);
      // 
      // flpDateTime
      // 
      flpDateTime.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
      flpDateTime.Controls.Add(chk);
      flpDateTime.Controls.Add(txtMonth);
      flpDateTime.Controls.Add(txtDay);
      flpDateTime.Controls.Add(txtYear);
      flpDateTime.Controls.Add(txtHour);
      flpDateTime.Controls.Add(txtMinute);
      flpDateTime.Controls.Add(txtSecond);
      flpDateTime.Controls.Add(txtPeriod);
      flpDateTime.Location = new Point(0, 0);
      flpDateTime.Margin = new Padding(0);
      flpDateTime.Name = "flpDateTime";
      flpDateTime.Padding = new Padding(1, 0, 0, 0);
      flpDateTime.Size = new Size(300, 24);
      flpDateTime.TabIndex = 0;
      flpDateTime.WrapContents = false;
      // 
      // txtSecond
      // 
      txtSecond.Location = new Point(217, 3);
      txtSecond.Margin = new Padding(0, 3, 0, 1);
      txtSecond.Name = "txtSecond";
      txtSecond.Size = new Size(35, 20);
      txtSecond.TabIndex = 6;
      txtSecond.Text = "59";
      txtSecond.TextAlign = HorizontalAlignment.Center;
      txtSecond.TextChanged += new EventHandler(txtControl_TextChanged);
      txtSecond.Click += new EventHandler(txtControl_Click);
      txtSecond.KeyDown += new KeyEventHandler(txtControl_KeyDown);
      txtSecond.Leave += new EventHandler(txtControl_Leave);
      txtSecond.Enter += new EventHandler(control_Enter);
      // 
      // lbDateTimeList
      // 
      lbDateTimeList.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left)));
      lbDateTimeList.FormattingEnabled = true;
      lbDateTimeList.IntegralHeight = false;
      lbDateTimeList.Location = new Point(1, 1);
      lbDateTimeList.Margin = new Padding(1, 1, 0, 1);
      lbDateTimeList.Name = "lbDateTimeList";
      lbDateTimeList.Size = new Size(79, 164);
      lbDateTimeList.TabIndex = 0;
      lbDateTimeList.SelectedIndexChanged += new EventHandler(lbDateTimeList_SelectedIndexChanged);
      // 
      // flpDrowDown
      // 
      flpDrowDown.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right));
      flpDrowDown.Controls.Add(lbDateTimeList);
      flpDrowDown.Controls.Add(keyboardControlNumeric);
      flpDrowDown.Controls.Add(keyboardControlDate);
      flpDrowDown.Location = new Point(0, 26);
      flpDrowDown.Margin = new Padding(0);
      flpDrowDown.Name = "flpDrowDown";
      flpDrowDown.Size = new Size(300, 171);
      flpDrowDown.TabIndex = 1;
      flpDrowDown.WrapContents = false;
      flpDrowDown.SizeChanged += new EventHandler(flpDropDown_SizeChanged);
      // 
      // keyboardControlNumeric
      // 
      keyboardControlNumeric.BackColor = SystemColors.Control;
      keyboardControlNumeric.KeyboardKeyDown = null;
      keyboardControlNumeric.KeyboardKeyHover = null;
      keyboardControlNumeric.Location = new Point(83, 0);
      keyboardControlNumeric.Margin = new Padding(3, 0, 0, 0);
      keyboardControlNumeric.Name = "keyboardControlNumeric";
      keyboardControlNumeric.Size = new Size(133, 166);
      keyboardControlNumeric.TabIndex = 1;
      keyboardControlNumeric.KeyboardKeyClick += new EventHandler<KeyboardEventArgs>(keyboardControlNumeric_KeyboardKeyClick);
      // 
      // keyboardControlDate
      // 
      keyboardControlDate.BackColor = SystemColors.Control;
      keyboardControlDate.KeyboardKeyDown = null;
      keyboardControlDate.KeyboardKeyHover = null;
      keyboardControlDate.KeyboardType = KeyboardControl.KeyboardTypes.DateKeyPad;
      keyboardControlDate.Location = new Point(216, 0);
      keyboardControlDate.Margin = new Padding(0);
      keyboardControlDate.Name = "keyboardControlDate";
      keyboardControlDate.Size = new Size(76, 166);
      keyboardControlDate.TabIndex = 2;
      keyboardControlDate.PaintKeyboardKey += new EventHandler<KeyboardEventArgs>(keyboardControlDate_PaintKeyboardKey);
      keyboardControlDate.KeyboardKeyClick += new EventHandler<KeyboardEventArgs>(keyboardControlDate_KeyboardKeyClick);
      // 
      // AdvDateTimePicker
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(flpDrowDown);
      Controls.Add(flpDateTime);
      Font = new Font("Tahoma", 8F);
      Name = "AdvDateTimePicker";
      Size = new Size(300, 197);
      flpDateTime.ResumeLayout(false);
      flpDateTime.PerformLayout();
      flpDrowDown.ResumeLayout(false);
      ResumeLayout(false);

    }
  }
}
