/*
 * Holds one value of a custom column for a future status, keyed by FutureStatusColumnValueSys, and
 * orders instances by that key. Every CompareTo and Compare overload goes through Compare(object,
 * object), so null and DBNull handling lives in one place. The IBasicData view maps Sys to the key
 * and Name to ColumnValue. ToString turns a null ColumnValue into an empty string, so list
 * displays show blank text instead of null.
 */
using System;
using System.Collections.Generic;

namespace JalvoBex.BasicData
{
  public class BDFutureStatusColumnValues : IComparable, IComparable<BDFutureStatusColumnValues>, System.Collections.IComparer, System.Collections.Generic.IComparer<BDFutureStatusColumnValues>,IBasicData
  {
    private int futureStatusColumnValueSys;

    public int FutureStatusColumnValueSys
    {
      get { return futureStatusColumnValueSys; }
      set { futureStatusColumnValueSys = value; }
    }

    private int futureStatusSys;

    public int FutureStatusSys
    {
      get { return futureStatusSys; }
      set { futureStatusSys = value; }
    }

    private int customColumnSys;

    public int CustomColumnSys
    {
      get { return customColumnSys; }
      set { customColumnSys = value; }
    }

    private string columnValue;

    public string ColumnValue
    {
      get { return columnValue; }
      set { columnValue = value; }
    }

    #region IComparable & IComparer interface implementations 
        
    public int CompareTo(object obj) 
    { 
        return Compare(this, obj); 
    } 

    public int CompareTo(BDFutureStatusColumnValues other)
    {
        return Compare(this, other);
    }

    /// <summary>
    /// Null and DBNull rank below any instance and equal each other, so Compare(null, item) is -1
    /// and Compare(item, DBNull.Value) is 1. Two instances compare by key, so keys 3 and 7 give a
    /// negative result. An object of any other type makes the cast throw InvalidCastException.
    /// </summary>
    public int Compare(object x, object y) 
    { 
        if (x == null || x  is DBNull) 
        { 
            if (y == null || y is DBNull) 
                return 0; 
            else 
                return -1; 
        } 

        if (y == null || y is DBNull) 
            return 1; 

        return ((BDFutureStatusColumnValues)x).FutureStatusColumnValueSys.CompareTo(((BDFutureStatusColumnValues)y).FutureStatusColumnValueSys);
    } 

    public int Compare(BDFutureStatusColumnValues x, BDFutureStatusColumnValues y) 
    { 
        return Compare((object)x, (object)y); 
    } 


    #endregion 

    void IBasicData.Initialize(System.Data.DataRow row)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    int IBasicData.Sys
    {
      get { return this.FutureStatusColumnValueSys; }
    }

    string IBasicData.Name
    {
      get { return this.ColumnValue; }
    }

    bool IBasicData.CurrentValue
    {
      get { throw new Exception("The method or operation is not implemented."); }
    }

    public override string ToString()
    {
      return ColumnValue == null ? string.Empty : ColumnValue;
    }
  }
}
