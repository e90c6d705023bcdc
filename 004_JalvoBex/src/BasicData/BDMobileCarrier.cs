/*
 * Represents a mobile carrier with a name and email domain, and builds lists of carriers from a
 * DataSet. Equality accepts either another carrier or a bare int key, so a carrier can be matched
 * directly against its id.
 */
using System;
using System.Collections.Generic;

namespace JalvoBex.BasicData
{
  public class BDMobileCarrier : IBasicData
  {
    /// <summary>
    /// Returns an empty list for a null DataSet or one without tables. Otherwise the rows are
    /// converted by DataSetEx.ToList and added to a new list.
    /// </summary>
    public static HelperLibrary.ArrayList<BDMobileCarrier> Create(System.Data.DataSet ds)
    {
      HelperLibrary.ArrayList<BDMobileCarrier> list = new HelperLibrary.ArrayList<BDMobileCarrier>();

      if (ds == null || ds.Tables.Count == 0)
        return list;

      list.AddRange(HelperLibrary.DataSetEx.ToList<BDMobileCarrier>(ds));

      return list;
    }

    /// <summary>
    /// Starts at -1, so a carrier whose key was never assigned compares equal to the int -1 under
    /// Equals.
    /// </summary>
    internal int mobileCarrierSys = -1;
    internal string mobileCarrierName;
    internal string mobileCarrierEMailDomain;

    public int MobileCarrierSys
    {
      get { return this.mobileCarrierSys; }

    }

    public string MobileCarrierName
    {
      get { return this.mobileCarrierName; }

    }

    public string MobileCarrierEMailDomain
    {
        get { return this.mobileCarrierEMailDomain; }
 
    }

    public override string ToString()
    {
        return Convert.ToString(MobileCarrierName);
    }

    /// <summary>
    /// True when obj is a carrier with the same MobileCarrierSys, or an int equal to it. For
    /// example, a carrier with key 4 equals both 4 and any other carrier with key 4.
    /// </summary>
    public override bool Equals(object obj)
    {
        if ((obj is BDMobileCarrier && (obj as BDMobileCarrier).MobileCarrierSys == this.MobileCarrierSys) ||
            (obj is int && (int)obj == this.MobileCarrierSys))
        {
            return true;
        }

        return false;
    }
    
    public override int GetHashCode()
    {
        return base.GetHashCode();
    }

#region IBasicData interface

    public void Initialize(System.Data.DataRow row)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public int Sys
    {
      get { return this.MobileCarrierSys; }
    }

    public string Name
    {
      get { return this.MobileCarrierName; }
    }

    public bool CurrentValue
    {
      get { return true; }
    }
#endregion

  }
}
