/*
 * Exposes a note option's key and name through IBasicData. The key starts at -1 until it is set
 * internally, CurrentValue is always true, and ToString returns an empty string for a null name.
 */
using System;
using System.Data;

namespace JalvoBex.BasicData
{
  public class BDNoteOption : IBasicData
  {
    internal int optionSys = -1;
    internal string name;

    public int OptionSys
    {
      get { return optionSys; }
    }
    public string Name
    {
      get { return name; }
    }

    void IBasicData.Initialize(DataRow row)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    public int Sys
    {
      get { return this.OptionSys; }
    }
    public bool CurrentValue
    {
      get { return true; }
    }

    public override string ToString()
    {
      return Name == null ? string.Empty : Name;
    }
  }
}
