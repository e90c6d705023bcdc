/*
 * Carries marquee display settings as read-only properties over internal fields, which code in the
 * same assembly fills. The stored colour code is converted to a Color on every read of
 * MarqueeFontColor.
 */
using System;
using System.Data;
using HelperLibrary;
using System.Diagnostics;
using System.Drawing;
using GlobalLibrary;

namespace JalvoBex.BasicData
{
  public class BDMarquee : IBasicData
  {
    #region Public Properties

    public string MarqueeText
    {
      get { return marqueeText; }
    }
    public decimal MarqueeFontSize
    {
      get { return (decimal)marqueeFontSize; }
    }
    public Color MarqueeFontColor
    {
      get
      {
        // First parses the stored code as a hex value by adding a leading '#'. If that throws, the
        // exception is traced and the raw code is parsed unchanged; a failure on that second
        // attempt propagates to the caller.
        try { return ColorTranslator.FromHtml("#" + marqueeFontColorCode); }
        catch (Exception ex) { Trace.WriteLine(ExceptionEx.ToStringRecursive(ex)); return ColorTranslator.FromHtml(marqueeFontColorCode); }
      }
    }
    public bool MarqueeScrolling
    {
      get { return marqueeScrolling; }
    }
    public int MarqueeScrollRate
    {
      get { return marqueeScrollRate; }
    }
    public bool MarqueeFullScreenOnly
    {
      get { return marqueeFullScreenOnly; }
    }

    #endregion

    /// <summary>
    /// Starts as an empty string so MarqueeText is not null on a new instance.
    /// </summary>
    internal string marqueeText = string.Empty;
    internal int marqueeFontSize;
    internal string marqueeFontColorCode;
    internal bool marqueeScrolling;
    internal int marqueeScrollRate;
    internal bool marqueeFullScreenOnly;

    #region IBasicData interface


    void IBasicData.Initialize(System.Data.DataRow row)
    {
        throw new Exception("The method or operation is not implemented.");
    }

    public int Sys
    {
        get { throw new Exception("Sys is not implemented in Marquee."); }
    }

    public string Name
    {
        get { throw new Exception("Name is not implemented in Marquee."); }
    }

    public bool CurrentValue
    {
        get { return true; }
    }
    #endregion
  }
}
