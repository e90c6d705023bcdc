/*
 * Describes an organization location and gives it ordering, IBasicData and equality-comparer
 * behaviour. Ordering goes through Compare(object, object) on OrganizationLocationSys. Sys and
 * Name expose that key and LocationName. Equality is delegated to one static comparer shared by
 * all instances.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace JalvoBex.BasicData
{
  public class BDLocation : IComparable, IComparable<BDLocation>, IComparer, IComparer<BDLocation>, IBasicData, IEqualityComparer
  {
    #region Public Properties

    public int OrganizationLocationSys { get; set; }

    public string LocationName { get; set; }

    #endregion

    #region IComparable Interface

    public int CompareTo(object obj)
    {
      return Compare(this, obj);
    }

    public int CompareTo(BDLocation other)
    {
      return Compare(this, other);
    }

    /// <summary>
    /// Null and DBNull sort before any location and equal each other. Two locations with keys 12
    /// and 5 give a positive result. An argument of any other type makes the cast throw.
    /// </summary>
    public int Compare(object x, object y)
    {
      if (x == null || x is DBNull)
      {
        if (y == null || y is DBNull)
          return 0;
        else
          return -1;
      }

      if (y == null || y is DBNull)
        return 1;

      return ((BDLocation)x).OrganizationLocationSys.CompareTo(((BDLocation)y).OrganizationLocationSys);
    }

    public int Compare(BDLocation x, BDLocation y)
    {
      return Compare((object)x, (object)y);
    }

    void IBasicData.Initialize(System.Data.DataRow row)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #endregion

    #region Private Variables

    private static HelperLibrary.ObjectComparer<BDLocation> objectComparer = new HelperLibrary.ObjectComparer<BDLocation>(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

    #endregion

    #region IBasicData Interface

    public int Sys
    {
      get { return this.OrganizationLocationSys; }
    }

    public string Name
    {
      get { return this.LocationName; }
    }

    public bool CurrentValue
    {
      get
      {
        return true;
      }
    }

    #endregion

    #region IEqualityComparer Interface Implementation

    /// <summary>
    /// Hides the static Object.Equals(object, object) so this instance method satisfies
    /// IEqualityComparer, passing both arguments to the shared comparer.
    /// </summary>
    public new bool Equals(object x, object y)
    {
      return objectComparer.AreIdentical(x, y);
    }
    public int GetHashCode(object obj)
    {
      return ((obj != null) ? obj.GetHashCode() : 0);
    }
    #endregion

    /// <summary>
    /// Returns an empty string instead of null when LocationName is unset.
    /// </summary>
    public override string ToString()
    {
      return Name == null ? string.Empty : Name;
    }

  }
}
