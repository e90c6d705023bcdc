/*
 * Describes a group with an optional location and gives it ordering, IBasicData and
 * equality-comparer behaviour. Ordering runs through Compare(object, object), which puts null and
 * DBNull first and otherwise compares GroupSys. Equality is delegated to a static comparer shared
 * by all instances.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace JalvoBex.BasicData
{
  public class BDGroup : IComparable, IComparable<BDGroup>, IComparer, IComparer<BDGroup>, IBasicData, IEqualityComparer
  {
    #region Public Properties
    
    public int GroupSys { get; set; }

    public string Name { get; set; }

    public int? LocationSys { get; set; }

    #endregion

    #region IComparable Interface
        
    public int CompareTo(object obj) 
    { 
        return Compare(this, obj); 
    } 

    public int CompareTo(BDGroup other)
    {
      return Compare(this, other);
    }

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

        return ((BDGroup)x).GroupSys.CompareTo(((BDGroup)y).GroupSys);
    } 

    public int Compare(BDGroup x, BDGroup y) 
    { 
        return Compare((object)x, (object)y); 
    } 

    void IBasicData.Initialize(System.Data.DataRow row)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    #endregion

    #region Private Variables

    /// <summary>
    /// Created once per type with the NonPublic and Instance binding flags. Equals(object, object)
    /// uses it for every comparison.
    /// </summary>
    private static HelperLibrary.ObjectComparer<BDGroup> objectComparer = new HelperLibrary.ObjectComparer<BDGroup>(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);

    #endregion

    #region IBasicData Interface

    public int Sys
    {
      get { return this.GroupSys; }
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
    /// The new modifier hides the inherited static Object.Equals(object, object), so this instance
    /// method fills the IEqualityComparer contract.
    /// </summary>
    public new bool Equals(object x, object y)
    {
      return objectComparer.AreIdentical(x, y);
    }
    /// <summary>
    /// Uses the argument's own hash, or 0 for null, whatever Equals decides about the same pair.
    /// </summary>
    public int GetHashCode(object obj)
    {
      return ((obj != null) ? obj.GetHashCode() : 0);
    }
    #endregion

    public override string ToString()
    {
      return Name == null ? string.Empty : Name;
    }
  }
}
