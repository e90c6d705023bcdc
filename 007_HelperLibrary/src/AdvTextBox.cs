using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace HelperLibrary
{
  /// <summary>
  /// A null Message means the text parsed; otherwise it carries the error text.
  /// </summary>
  public class ErrorProviderEventArgs : EventArgs
  {
    public string Message;
    public ErrorProviderEventArgs(string Message)
    {
      this.Message = Message;
    }
  }
  /// <summary>
  /// TextBox class that can display only numbers, double number, and can remember history of searches
  /// </summary>
  public class AdvTextBox : TextBox
  {
    public event EventHandler RememberHistoryChanged;
    public event EventHandler NumericChanged;
    public event EventHandler AutoCorrectNumberChanged;
    public event ErrorProviderHandler ErrorProviderMessage;

    /// <summary>
    /// Last text that parsed as a double. It starts at 0, so autocorrecting before any valid entry
    /// writes "0".
    /// </summary>
    private object lastValidNum = 0;
    private bool rememberHistory;
    private bool numeric;
    private bool autoCorrectNumber;

    public AdvTextBox()
    {
    }

    protected override void OnKeyUp(KeyEventArgs e)
    {
      if (RememberHistory)
      {
        int search = -1;
        // Enter with non-blank text stores the text untrimmed. It is skipped if already present,
        // then selected so the next typing replaces it.
        if ((e.KeyCode == Keys.Return) && (this.Text.Trim().Length > 0))
        {
          if (AutoCompleteCustomSource != null)
            search = AutoCompleteCustomSource.IndexOf(this.Text);
          if (search < 0)
            AutoCompleteCustomSource.Add(this.Text);
          // Select all text after enter
          this.SelectAll();
        }
      }
      base.OnKeyUp(e);
    }

    /// <summary>
    /// Should the control try to autocorrect the number if it is out of range
    /// </summary>
    [Category("Behavior")]
    [Description("Should the control try to autocorrect the number if it is out of range")]
    public bool AutoCorrectNumber
    {
      get { return autoCorrectNumber; }
      set
      {
        bool update = !(autoCorrectNumber == value);
        autoCorrectNumber = value;
        if (autoCorrectNumber)
        {
          // Re-runs validation at once, so existing text is checked when the option is switched
          // on.
          OnTextChanged(EventArgs.Empty);
        }
        if (update && AutoCorrectNumberChanged != null)
        {
          AutoCorrectNumberChanged(this, EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// Determines whether or not this will allow only numbers
    /// </summary>
    [Category("Behavior")]
    [Description("Determines whether or not this will allow only numbers")]
    public bool Numeric
    {
      get { return numeric; }
      set
      {
        bool update = !(numeric == value);
        numeric = value;
        if (numeric)
        {
          // Re-runs validation at once, so existing text is checked when the option is switched
          // on.
          OnTextChanged(EventArgs.Empty);
        }
        if (update && NumericChanged != null)
        {
          NumericChanged(this, EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// Determines if history box is allowed and automatically enters data
    /// once enter is pressed in the text box
    /// </summary>
    [Category("Behavior")]
    [Description("Saves all information typed in this form to auto complete list")]
    public bool RememberHistory
    {
      get { return rememberHistory; }
      set
      {
        bool update = !(rememberHistory == value);
        rememberHistory = value;
        if (rememberHistory)
        {
          // Stored history is only offered with CustomSource and a non-None mode. A mode already
          // set is kept.
          if (AutoCompleteSource != AutoCompleteSource.CustomSource)
            AutoCompleteSource = AutoCompleteSource.CustomSource;
          if (AutoCompleteMode == AutoCompleteMode.None)
            AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }
        if (update && RememberHistoryChanged != null)
        {
          RememberHistoryChanged(this, EventArgs.Empty);
        }
      }
    }
    /// <summary>
    /// Determines if current text is a number
    /// </summary>
    private bool IsNumber
    {
      get
      {
        try
        {
          lastValidNum = Convert.ToDouble(this.Text);
          if (ErrorProviderMessage != null)
            ErrorProviderMessage(this, new ErrorProviderEventArgs(null));
          return true;
        }
        catch (Exception)
        {
          if (ErrorProviderMessage != null)
            ErrorProviderMessage(this, new ErrorProviderEventArgs("Not a valid Number."));
          return false;
        }
      }
    }
    protected override void OnTextChanged(EventArgs e)
    {
      // The error event fires even with autocorrect off. Restoring lastValidNum re-enters this
      // method, but that text parses, so it stops after one step.
      if ((Numeric) && !(IsNumber) && (autoCorrectNumber))
      {
        this.Text = lastValidNum.ToString();
      }
      base.OnTextChanged(e);
    }
  }
}
