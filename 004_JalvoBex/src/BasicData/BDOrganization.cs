/*
 * Holds an organization's identity, description, keys and flags as read-only properties over
 * internal fields set within the assembly. Its IBasicData view maps Sys to OrganizationSys and
 * passes CurrentValue through. ToString shows the name, or an empty string when it is null.
 */
using System;

namespace JalvoBex.BasicData
{
  public class BDOrganization : IBasicData
  {
    /// <summary>
    /// Starts at -1, so an organization whose fields were never filled reports Sys as -1.
    /// </summary>
    internal int organizationSys = -1;
    internal int intranet;
    internal string name;
    internal string description;
    internal string organizationKey;
    internal string licenseKey;
    internal bool primaryOrganization;
    internal bool currentValue;

    public int OrganizationSys
    {
      get { return organizationSys; }
    }
    public bool CurrentValue
    {
      get { return currentValue; }
    }
    public int Intranet
    {
      get { return intranet; }
    }
    public string Name
    {
      get { return name; }
    }
    public string Description
    {
      get { return description; }
    }
    public string OrganizationKey
    {
      get { return organizationKey; }
    }
    public string LicenseKey
    {
      get { return licenseKey; }
    }
    public bool PrimaryOrganization
    {
      get { return primaryOrganization; }
    }

    #region IBasicData Members

    void IBasicData.Initialize(System.Data.DataRow row)
    {
      throw new Exception("The method or operation is not implemented.");
    }

    int IBasicData.Sys
    {
      get { return this.OrganizationSys; }
    }

    bool IBasicData.CurrentValue
    {
      get { return this.CurrentValue; }
    }

    #endregion

    public override string ToString()
    {
      return Name == null ? string.Empty : Name;
    }
  }
}
