/*
 * Builds T-SQL EXEC strings for stored procedures, sends them through a web-service client that
 * returns DataSets, and shifts DateTime values between the client's and the server's time zones.
 * Query builders gather name/value Items and pass them to PrepareParameters, which renders each
 * value as a SQL literal and moves DateTime values to server time through DateOffset. The server
 * offset is only known after LoginCheck reads it; before that ServerTimeZoneOffset falls back to
 * the client offset, so DateOffset leaves values unchanged. LoginCheck also loads the current user
 * and status keys, validates the license and raises AfterLogin, while Logout and Dispose tear that
 * state down. Static helpers cover URL normalizing, connection and login tests, system clock sync
 * and phone formatting.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Globalization;

using HelperLibrary;
using GlobalLibrary;
using EBLP;
using System.Runtime.InteropServices;
using System.IO;
using System.Net;

using Items = HelperLibrary.ArrayList<HelperLibrary.Item>;
using JalvoBex.BasicData;

namespace JalvoBex
{
  /// <summary>
  /// Sequential layout so the struct matches the Win32 SYSTEMTIME passed by reference to
  /// SetSystemTime: eight 16-bit fields in this exact order. SetSystemTimeToServerTime fills date
  /// and time down to seconds and leaves wDayOfWeek and wMilliseconds at zero.
  /// </summary>
  [StructLayout(LayoutKind.Sequential)]
  public struct SYSTEMTIME
  {
    public short wYear;
    public short wMonth;
    public short wDayOfWeek;
    public short wDay;
    public short wHour;
    public short wMinute;
    public short wSecond;
    public short wMilliseconds;
  }

  /// <summary>
  /// One instance holds one web-service client, the login state and the server time zone offset.
  /// Init points it at a service URL, and changing the URL logs the current session out first.
  /// Dispose logs out and releases the client.
  /// </summary>
  public class DAServer : IDisposable
  {
    /// <summary>
    /// Server offset in whole minutes, read from the ServerTimeZoneOffset column of the login
    /// result. It is null until LoginCheck reads that column, and Logout does not clear it.
    /// </summary>
    private TimeSpan? serverTimeZoneOffset;

    /// <summary>
    /// Cleared by Logout; while null, ServerDateTime derives the server time from the local clock
    /// through DateOffset.
    /// </summary>
    private DateTime? lastServerDateTime;

    /// <summary>
    /// Client that carries every query in this class; its async completion event is relayed through
    /// DataAsyncCompleted.
    /// </summary>
    private DASytariaWS ws;

    /// <summary>
    /// Win32 SetSystemTime, which reads the SYSTEMTIME as UTC; called only from
    /// SetSystemTimeToServerTime.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    public static extern bool SetSystemTime(ref SYSTEMTIME st);

    #region Common

    public string GetVersionsCheckQuery(int interfaceSys, int? all = null)
    {
      Items paramsList = new Items()
      {
        new Item("InterfaceSys", interfaceSys),
        new Item("All", all),
      };

      return "Exec dbo.eb_VersionCheck " + this.PrepareParameters(paramsList);
    }

    public string GetAvailableStatusTypesQuery(int organizationSys)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
      };

      return "Exec eb_GetAvailableStatusTypes " + this.PrepareParameters(paramsList);
    }

    public string GetOrganizationGroupsQuery(int organizationSys)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
      };

      return "Exec dbo.eb_GetOrganizationGroups " + this.PrepareParameters(paramsList);
    }

    public string GetOrganizationLocationsQuery(int organizationSys)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
      };

      return "Exec dbo.eb_GetOrganizationLocations " + this.PrepareParameters(paramsList);
    }

    public string GetAvailableStatusesQuery(int organizationSys)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
      };

      return "Exec dbo.eb_GetAvailableStatuses " + this.PrepareParameters(paramsList);
    }

    /// <summary>
    /// blnShowGuests is sent as an int with default 2 and passed through unchanged; bool values
    /// would instead become 1 or 0.
    /// </summary>
    public string GetUserStatusesQuery(int organizationSys, int blnShowGuests = 2)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
        new Item("blnShowGuests", blnShowGuests),
      };

      return "Exec dbo.eb_GetUserStatuses " + this.PrepareParameters(paramsList);
    }

    /// <summary>
    /// Takes no parameters, so the text is returned as is.
    /// </summary>
    public string GetDataTypeFormatsQuery()
    {
      return "EXEC dbo.eb_GetDataTypeFormats ";
    }

    public string SearchCustomColumnsQuery(int organizationSys)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
      };

      return "EXEC dbo.eb_SearchCustomColumns " + this.PrepareParameters(paramsList);
    }

    public string GetUserTypesQuery()
    {
      return "EXEC dbo.eb_GetUserTypes ";
    }

    /// <summary>
    /// Core overload. The typed overload below funnels into it, and callers that build Items
    /// themselves control the parameter names and their order.
    /// </summary>
    public string ContactGroupsAddQuery(Items parameters)
    {
      return "Exec eb_ContactGroupsAdd " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// PrintOutput is always sent, as NULL when it has no value, while RollCallTimeStamp is
    /// appended only when it has one. A missing timestamp is therefore left out of the EXEC rather
    /// than sent as NULL.
    /// </summary>
    public string ContactGroupsAddQuery(int contactSys, int groupSys,
      int userSys, int orgSys, bool? printOutput = null, DateTime? rollCallTimeStamp = null)
    {
      Items paramsList = new Items()
      {
        new Item("ContactSys", contactSys),
        new Item("GroupSys", groupSys),
        new Item("UserSys", userSys),
        new Item("OrgSys", orgSys),
        new Item("PrintOutput", printOutput),
      };

      if (rollCallTimeStamp.HasValue)
      {
        // Being a DateTime whose name lacks "DOB", this value is shifted to server time when
        // PrepareParameters renders it.
        paramsList.Add(new Item("RollCallTimeStamp", rollCallTimeStamp.Value));
      }

      return this.ContactGroupsAddQuery(paramsList);
    }

    /// <summary>
    /// Produces one EXEC per line. For example, with previous groups {3, 4}, current groups {5} and
    /// the group-changed branch not taken, it yields two remove calls for 3 and 4 followed by one
    /// add call for 5.
    /// </summary>
    public string ChangeUserGroupsQuery(BDUsersStatuses item, int userSys)
    {
      StringBuilder sb = new StringBuilder();

      try
      {
        // When the group changed and DASettings.SetGroupTo is on, a single remove call with
        // GroupSys -1 replaces the per-group removes; only this branch passes the roll-call
        // timestamp to the remove.
        if (item.GroupChanged && DASettings.SetGroupTo)
        {
          sb.AppendLine(this.ContactGroupsRemoveQuery(item.ContactSys,
            -1, userSys, item.OrganizationSys, item.RollCallTimestamp));
        }
        else
        {
          // Otherwise each previous group is removed individually, without a timestamp parameter.
          foreach (int groupSys in item.PreviousGroupSysCollection)
          {
            sb.AppendLine(this.ContactGroupsRemoveQuery(item.ContactSys,
              groupSys, userSys, item.OrganizationSys));
          }
        }

        // Every current group is added back with PrintOutput false and the roll-call timestamp,
        // after the removes so the adds run last in the batch.
        foreach (int groupSys in item.GroupSysCollection)
        {
          sb.AppendLine(this.ContactGroupsAddQuery(item.ContactSys, groupSys,
            userSys, item.OrganizationSys, false, item.RollCallTimestamp));
        }

        // The result is empty only when the else branch had no previous groups and
        // GroupSysCollection is empty.
        return sb.ToString();
      }
      finally
      {
        sb = null;
      }
    }

    /// <summary>
    /// Forwards the item's contact, location and roll-call timestamp to the typed overload.
    /// </summary>
    public string ChangeLocationQuery(BDUsersStatuses item, int userSys)
    {
      return this.ChangeLocationQuery(item.ContactSys, item.LocationSys, item.RollCallTimestamp);
    }

    /// <summary>
    /// ContactSys and LocationSys are always sent, while the timestamp is appended only when
    /// present, as in the group builders.
    /// </summary>
    public string ChangeLocationQuery(int contactSys, int locationSys,
      DateTime? rollCallTimeStamp = null)
    {
      Items paramsList = new Items()
      {
        new Item("ContactSys", contactSys),
        new Item("LocationSys", locationSys),
      };

      if (rollCallTimeStamp.HasValue)
      {
        paramsList.Add(new Item("RollCallTimeStamp", rollCallTimeStamp.Value));
      }

      return this.ChangeLocationQuery(paramsList);
    }

    public string ChangeLocationQuery(Items parameters)
    {
      return "EXEC UpdateStatusLocation " + this.PrepareParameters(parameters);
    }

    public string ContactGroupsRemoveQuery(Items parameters)
    {
      return "Exec eb_ContactGroupsRemove " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// Same pattern as ContactGroupsAddQuery but without a PrintOutput parameter; RollCallTimeStamp
    /// is added only when it has a value.
    /// </summary>
    public string ContactGroupsRemoveQuery(int contactSys, int groupSys,
      int userSys, int orgSys, DateTime? rollCallTimeStamp = null)
    {
      Items paramsList = new Items()
      {
        new Item("ContactSys", contactSys),
        new Item("GroupSys", groupSys),
        new Item("UserSys", userSys),
        new Item("OrgSys", orgSys),
      };

      if (rollCallTimeStamp.HasValue)
      {
        paramsList.Add(new Item("RollCallTimeStamp", rollCallTimeStamp.Value));
      }

      return this.ContactGroupsRemoveQuery(paramsList);
    }

    public string DeleteRollCallFiltersQuery(Items parameters)
    {
      return "EXEC dbo.eb_DeleteRollCallFilters " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// Both keys are always sent. A null Guid becomes NULL, and a set one is written as a quoted
    /// string literal.
    /// </summary>
    public string DeleteRollCallFiltersQuery(Guid? rollCallFilterSys = null,
      Guid? rollCallHeaderSys = null)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallFilterSys", rollCallFilterSys),
        new Item("RollCallHeaderSys", rollCallHeaderSys),
      };

      return this.DeleteRollCallFiltersQuery(paramsList);
    }

    public string DeleteRollCallViewFiltersQuery(Items parameters)
    {
      return "EXEC dbo.eb_DeleteRollCallViewFilters " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// Same shape as DeleteRollCallFiltersQuery, for view filters keyed by view.
    /// </summary>
    public string DeleteRollCallViewFiltersQuery(Guid? rollCallViewFilterSys = null,
      Guid? rollCallViewSys = null)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallViewFilterSys", rollCallViewFilterSys),
        new Item("RollCallViewSys", rollCallViewSys),
      };

      return this.DeleteRollCallViewFiltersQuery(paramsList);
    }

    public string GetRollCallDetailsQuery(Items parameters)
    {
      return "EXEC dbo.eb_GetRollCallDetails " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// Every argument is sent even when null, so unset filters reach the procedure as NULL.
    /// StartDate and EndDate are shifted to server time by PrepareParameters, and CurrentValue is
    /// written as 1 or 0.
    /// </summary>
    public string GetRollCallDetailsQuery(Guid? rollCallDetailSys = null, Guid? rollCallHeaderSys = null,
      bool currentValue = true, int? organizationSys = null, DateTime? startDate = null, DateTime? endDate = null,
      int? clientTimeZoneOffset = null, bool? completed = null)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallDetailSys", rollCallDetailSys),
        new Item("RollCallHeaderSys", rollCallHeaderSys),
        new Item("CurrentValue", currentValue),
        new Item("OrganizationSys", organizationSys),
        new Item("StartDate", startDate),
        new Item("EndDate", endDate),
        new Item("ClientTimeZoneOffset", clientTimeZoneOffset),
        new Item("Completed", completed),
      };

      return this.GetRollCallDetailsQuery(paramsList);
    }

    public string GetRollCallHeadersQuery(Items parameters)
    {
      return "EXEC dbo.eb_GetRollCallHeaders " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// As with the detail query, each filter is sent, null ones as NULL, and the date bounds are
    /// converted to server time on the way out.
    /// </summary>
    public string GetRollCallHeadersQuery(Guid? rollCallHeaderSys = null, bool currentValue = true,
      bool? completed = null, int? organizationSys = null, DateTime? startDate = null,
      DateTime? endDate = null, int? clientTimeZoneOffset = null)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallHeaderSys", rollCallHeaderSys),
        new Item("CurrentValue", currentValue),
        new Item("Completed", completed),
        new Item("OrganizationSys", organizationSys),
        new Item("StartDate", startDate),
        new Item("EndDate", endDate),
        new Item("ClientTimeZoneOffset", clientTimeZoneOffset),
      };

      return this.GetRollCallHeadersQuery(paramsList);
    }

    public string GetRollCallStatusesQuery(Items parameters)
    {
      return "EXEC dbo.eb_GetRollCallStatuses " + this.PrepareParameters(parameters);
    }

    public string GetRollCallStatusesQuery(int? rollCallStatusSys = null)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallStatusSys", rollCallStatusSys),
      };

      return this.GetRollCallStatusesQuery(paramsList);
    }

    public string GetRollCallViewsQuery(Items parameters)
    {
      return "EXEC dbo.eb_GetRollCallViews " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// OrganizationSys is required; RollCallViewSys is sent as NULL when no single view is
    /// requested.
    /// </summary>
    public string GetRollCallViewsQuery(int organizationSys, Guid? rollCallViewSys = null)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
        new Item("RollCallViewSys", rollCallViewSys),
      };

      return this.GetRollCallViewsQuery(paramsList);
    }

    public string InsertUpdateRollCallDetailsQuery(Items parameters)
    {
      return "EXEC dbo.eb_InsertUpdateRollCallDetails " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// All fields except OnlineUpdate are sent in the order listed. DateCreated, DateUpdated and
    /// Timestamp are shifted to server time, and RollCallDetailSys may be NULL.
    /// </summary>
    public string InsertUpdateRollCallDetailsQuery(Guid rollCallHeaderSys, int contactSys,
      bool currentValue, int displayOrder, DateTime dateCreated, DateTime dateUpdated,
      Guid? rollCallDetailSys = null, bool? rollCallValue = null,
      DateTime? timestamp = null, bool onlineUpdate = false, bool updateContactStatus = true)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallDetailSys", rollCallDetailSys),
        new Item("RollCallHeaderSys", rollCallHeaderSys),
        new Item("ContactSys", contactSys),
        new Item("RollCallValue", rollCallValue),
        new Item("CurrentValue", currentValue),
        new Item("Timestamp", timestamp),
        new Item("DisplayOrder", displayOrder),
        new Item("DateCreated", dateCreated),
        new Item("DateUpdated", dateUpdated),
        new Item("UpdateContactStatus", updateContactStatus),
      };

      // OnlineUpdate is added only when true, so the default call carries no OnlineUpdate
      // parameter at all.
      if (onlineUpdate)
      {
        paramsList.Add(new Item("OnlineUpdate", onlineUpdate));
      }

      return this.InsertUpdateRollCallDetailsQuery(paramsList);
    }

    /// <summary>
    /// Maps a BDRollCallDetails entity onto the typed overload, passing the two flags through.
    /// </summary>
    public string InsertUpdateRollCallDetailsQuery(BDRollCallDetails item,
      bool onlineUpdate = false, bool updateContactStatus = true)
    {
      return this.InsertUpdateRollCallDetailsQuery(item.RollCallHeaderSys, item.ContactSys, item.CurrentValue,
        item.DisplayOrder, item.DateCreated, item.DateUpdated, item.RollCallDetailSys,
        item.RollCallValue, item.Timestamp, onlineUpdate, updateContactStatus);
    }

    public string InsertUpdateRollCallFiltersQuery(Items parameters)
    {
      return "EXEC dbo.eb_InsertUpdateRollCallFilters " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// RollCallFilterSys may be null and is then sent as NULL; the header, filter type and entity
    /// keys are required.
    /// </summary>
    public string InsertUpdateRollCallFiltersQuery(Guid rollCallHeaderSys,
      int rollCallFilterTypeSys, int entitySys, Guid? rollCallFilterSys = null)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallFilterSys", rollCallFilterSys),
        new Item("RollCallHeaderSys", rollCallHeaderSys),
        new Item("RollCallFilterTypeSys", rollCallFilterTypeSys),
        new Item("EntitySys", entitySys),
      };

      return this.InsertUpdateRollCallFiltersQuery(paramsList);
    }

    /// <summary>
    /// Maps a BDRollCallFilters entity onto the typed overload.
    /// </summary>
    public string InsertUpdateRollCallFiltersQuery(BDRollCallFilters item)
    {
      return this.InsertUpdateRollCallFiltersQuery(item.RollCallHeaderSys, item.RollCallFilterTypeSys,
        item.EntitySys, item.RollCallFilterSys);
    }

    public string InsertUpdateRollCallViewFiltersQuery(Items parameters)
    {
      return "EXEC dbo.eb_InsertUpdateRollCallViewFilters " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// Mirrors the roll-call filter builder, keyed by view instead of header.
    /// </summary>
    public string InsertUpdateRollCallViewFiltersQuery(Guid rollCallViewSys,
      int rollCallFilterTypeSys, int entitySys, Guid? rollCallViewFilterSys = null)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallViewFilterSys", rollCallViewFilterSys),
        new Item("RollCallViewSys", rollCallViewSys),
        new Item("RollCallFilterTypeSys", rollCallFilterTypeSys),
        new Item("EntitySys", entitySys),
      };

      return this.InsertUpdateRollCallViewFiltersQuery(paramsList);
    }

    /// <summary>
    /// Maps a BDRollCallViewFilters entity onto the typed overload.
    /// </summary>
    public string InsertUpdateRollCallViewFiltersQuery(BDRollCallViewFilters item)
    {
      return this.InsertUpdateRollCallViewFiltersQuery(item.RollCallViewSys,
        item.RollCallFilterTypeSys, item.EntitySys, item.RollCallViewFilterSys);
    }

    public string InsertUpdateRollCallHeadersQuery(Items parameters)
    {
      return "EXEC dbo.eb_InsertUpdateRollCallHeaders " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// Every header field is sent, and nulls become NULL. SortOrder and DeviceName strings are
    /// written as N'...' with embedded quotes doubled, and the date fields are shifted to server
    /// time.
    /// </summary>
    public string InsertUpdateRollCallHeadersQuery(Guid rollCallHeaderSys, int organizationSys,
      int rollCallNumber, string sortOrder, bool currentValue, DateTime dateUpdated,
      int updatedByUserSys, bool displayUsers = true, bool displayGuests = false,
      DateTime? startDate = null, DateTime? endDate = null, bool? completed = null,
      DateTime? dateCreated = null, int? createdByUserSys = null, string deviceName = null,
      Guid? rollCallViewSys = null, int? changeToGroupSys = null)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallHeaderSys", rollCallHeaderSys),
        new Item("OrganizationSys", organizationSys),
        new Item("RollCallNumber", rollCallNumber),
        new Item("DisplayUsers", displayUsers),
        new Item("DisplayGuests", displayGuests),
        new Item("SortOrder", sortOrder),
        new Item("StartDate", startDate),
        new Item("EndDate", endDate),
        new Item("Completed", completed),
        new Item("CurrentValue", currentValue),
        new Item("DateCreated", dateCreated),
        new Item("CreatedByUserSys", createdByUserSys),
        new Item("DateUpdated", dateUpdated),
        new Item("UpdatedByUserSys", updatedByUserSys),
        new Item("DeviceName", deviceName),
        new Item("RollCallViewSys", rollCallViewSys),
        new Item("ChangeToGroupSys", changeToGroupSys),
      };

      return this.InsertUpdateRollCallHeadersQuery(paramsList);
    }

    /// <summary>
    /// Maps a BDRollCallHeaders entity field by field onto the typed overload.
    /// </summary>
    public string InsertUpdateRollCallHeadersQuery(BDRollCallHeaders item)
    {
      return this.InsertUpdateRollCallHeadersQuery(item.RollCallHeaderSys, item.OrganizationSys,
        item.RollCallNumber, item.SortOrder, item.CurrentValue, item.DateUpdated,
        item.UpdatedByUserSys, item.DisplayUsers, item.DisplayGuests,
        item.StartDate, item.EndDate, item.Completed, item.DateCreated,
        item.CreatedByUserSys, item.DeviceName, item.RollCallViewSys,
        item.ChangeToGroupSys);
    }

    public string InsertUpdateRollCallViewsQuery(Items parameters)
    {
      return "EXEC dbo.eb_InsertUpdateRollCallViews " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// Unset optional values go out as NULL. SortOrder is a nullable bool here, so its default
    /// false is written as 0, and FontColor and RollCallViewName become N'...' literals.
    /// </summary>
    public string InsertUpdateRollCallViewsQuery(int organizationSys,
      string rollCallViewName, DateTime dateUpdated, int updatedByUserSys,
      Guid? rollCallViewSys = null, int? fontSize = null, string fontColor = null,
      int? filterGroupSys = null, int maxNumOfColumns = 1,
      bool allowChangeGroupSys = false, bool currentValue = true,
      DateTime? dateCreated = null, int? createdByUserSys = null,
      int? userTypeBitLegend = null, bool? sortOrder = false)
    {
      Items paramsList = new Items()
      {
        new Item("RollCallViewSys", rollCallViewSys),
        new Item("OrganizationSys", organizationSys),
        new Item("RollCallViewName", rollCallViewName),
        new Item("FontSize", fontSize),
        new Item("FontColor", fontColor),
        new Item("FilterGroupSys", filterGroupSys),
        new Item("MaxNumOfColumns", maxNumOfColumns),
        new Item("AllowChangeGroupSys", allowChangeGroupSys),
        new Item("CurrentValue", currentValue),
        new Item("DateCreated", dateCreated),
        new Item("CreatedByUserSys", createdByUserSys),
        new Item("DateUpdated", dateUpdated),
        new Item("UpdatedByUserSys", updatedByUserSys),
        new Item("UserTypeBitLegend", userTypeBitLegend),
        new Item("SortOrder", sortOrder),
      };

      return this.InsertUpdateRollCallViewsQuery(paramsList);
    }

    /// <summary>
    /// Maps a BDRollCallViews entity onto the typed overload.
    /// </summary>
    public string InsertUpdateRollCallViewsQuery(BDRollCallViews item)
    {
      return this.InsertUpdateRollCallViewsQuery(item.OrganizationSys, item.RollCallViewName,
        item.DateUpdated, item.UpdatedByUserSys, item.RollCallViewSys, item.FontSize,
        item.FontColor, item.FilterGroupSys, item.MaxNumOfColumns, item.AllowChangeGroupSys,
        item.CurrentValue, item.DateCreated, item.CreatedByUserSys,
        item.UserTypeBitLegend, item.SortOrder);
    }

    public string InsertUpdateDeviceSyncHistory(Items parameters)
    {
      return "EXEC dbo.eb_InsertUpdateDeviceSyncHistory " + this.PrepareParameters(parameters);
    }

    public string InsertUpdateIotDeviceSync(Items parameters)
    {
      return "EXEC [dbo].[eb_InsertUpdateIOTDevices] " + this.PrepareParameters(parameters);
    }

    /// <summary>
    /// The MAC address, machine name and IP address strings become N'...' literals; GetMachineIPs
    /// can supply the comma-separated IP text.
    /// </summary>
    public string InsertUpdateDeviceSyncHistory(int organizationSys, string macaddress, string machinename, string ipaddress)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
        new Item("MACAddress", macaddress),
        new Item("MachineName", machinename),
        new Item("IPAddress", ipaddress),
      };

      return this.InsertUpdateDeviceSyncHistory(paramsList);
    }

    /// <summary>
    /// CurrentValue defaults to true and is written as 1.
    /// </summary>
    public string InsertUpdateIotDeviceSync(int iotDeviceSys, int organizationSys, string deviceName,
      int port, string ipaddress, bool currentValue = true)
    {
      Items paramsList = new Items()
      {
        new Item("IOTDeviceSys", iotDeviceSys),
        new Item("OrganizationSys", organizationSys),
        new Item("IOTDeviceName", deviceName),
        new Item("Port", port),
        new Item("IPAddress", ipaddress),
        new Item("CurrentValue", currentValue),
      };

      return this.InsertUpdateIotDeviceSync(paramsList);
    }

    /// <summary>
    /// Single OrganizationSys parameter, like the other organization lookups.
    /// </summary>
    public string GetAccessControlCredentialsQuery(int organizationSys)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
      };

      return "EXEC dbo.GetAccessControlCredentials " + this.PrepareParameters(paramsList);
    }

    public string GetIotDevicesQuery(int organizationSys)
    {
      Items paramsList = new Items()
      {
        new Item("OrganizationSys", organizationSys),
      };

      return "EXEC [dbo].[eb_GetIOTDevices] " + this.PrepareParameters(paramsList);
    }

    #endregion

    #region Date Time Handlers

    /// <summary>
    /// Reading falls back to the client offset when no server offset is stored, which makes
    /// DateOffset a no-op until LoginCheck or this setter provides one.
    /// </summary>
    public TimeSpan ServerTimeZoneOffset
    {
      set { this.serverTimeZoneOffset = value; }
      get { return this.serverTimeZoneOffset ?? DAServer.ClientTimeZoneOffset; }
    }

    /// <summary>
    /// Built from the Windows time zone bias in minutes, where UTC equals local time plus bias. A
    /// zone at UTC-5 has bias 300, giving 5 hours, and with a daylight bias of -60 it gives 4
    /// hours.
    /// </summary>
    public static TimeSpan ClientTimeZoneOffset
    {
      get
      {
        TimeZoneInformation tzi = new TimeZoneInformation();
        // A result of 2 is the Windows code for daylight time being in effect, and only then is
        // the daylight bias added.
        if (Kernel32.GetTimeZoneInformation(ref tzi) == 2)
        {
          return new TimeSpan(0, (tzi.bias + tzi.daylightBias), 0);
        }
        else
        {
          return new TimeSpan(0, tzi.bias, 0);
        }
      }
    }

    /// <summary>
    /// Unless a stored value exists, the local clock is converted to server time on each read.
    /// </summary>
    public DateTime ServerDateTime
    {
      get { return this.lastServerDateTime ?? this.DateOffset(DateTime.Now, true); }
    }

    /// <summary>
    /// Converts the date to/from client/server time.
    /// Set isGoingToServer to true for converting a client datetime to the evtaRio Server datetime
    /// Set isGoingToServer to false for converting a returned datetime to the client datetime
    /// </summary>
    public DateTime DateOffset(DateTime dt, bool isGoingToServer)
    {
      // Built from Ticks alone, so the result's Kind is Unspecified whatever the input's Kind was.
      DateTime dtResult = new DateTime(dt.Ticks);

      if (isGoingToServer)
      {
        // Going out, the value moves by client minus server. With a client offset of 300 minutes
        // and a server offset of 480, 12:00 becomes 09:00, and the else branch turns 09:00 back
        // into 12:00.
        dtResult = dtResult.Add(DAServer.ClientTimeZoneOffset - this.ServerTimeZoneOffset);
      }
      else
      {
        dtResult = dtResult.Add(this.ServerTimeZoneOffset - DAServer.ClientTimeZoneOffset);
      }

      return dtResult;
    }

    /// <summary>
    /// Matches DateOffset's signature so the static PrepareParameters can shift dates without
    /// needing a DAServer instance.
    /// </summary>
    public delegate DateTime DateOffsetDelegate(DateTime dt, bool isGoingToServer);

    /// <summary>
    /// Converts the date to/from client/server time.
    /// Set isGoingToServer to true for converting a client datetime to the evtaRio Server datetime
    /// Set isGoingToServer to false for converting a returned datetime to the client datetime
    /// </summary>
    public object DateOffsetObj(object dt, bool isGoingToServer)
    {
      // Null and DBNull are returned unchanged, so empty DataRow cells stay empty.
      if (dt == null || dt is DBNull)
      {
        return dt;
      }

      // Strings are parsed here so that string-typed columns can be shifted too; the result is a
      // DateTime, or a short time string for time-only input.
      if (dt is string)
      {
        String strVal = Convert.ToString(dt);
        // An empty string is returned as is rather than parsed.
        if (strVal.Length == 0)
        {
          return strVal;
        }

        DateTime dtTemp;
        bool leaveTime;

        // Time-only input is detected when the text contains the culture's time separator and is
        // no longer than the current time's short string, e.g. "9:30 AM" against "10:15 AM". Such
        // input is prefixed with today's short date so it can be parsed.
        if (strVal.Contains(CultureInfo.CurrentCulture.DateTimeFormat.TimeSeparator) &&
          strVal.Length <= DateTime.Now.ToShortTimeString().Length)
        {
          leaveTime = true;
          strVal = DateTime.Now.ToShortDateString() + " " + strVal;
        }
        else
        {
          leaveTime = false;
        }

        int length;

        try
        {
          // ISO-style text of at least 25 characters is cut to the first 19 characters plus up to
          // three fractional digits, dropping any zone suffix. A 29-character
          // yyyy-MM-ddTHH:mm:ss.fff+hh:mm value keeps its first 23 characters, and then T is
          // replaced by a space.
          if (strVal.Contains("T") && strVal.Length >= 25)
          {
            length = 19;
            if (strVal[19] == '.' && Char.IsDigit(strVal[20]))
            {
              length += 2;
              if (Char.IsDigit(strVal[21]))
              {
                length++;
                if (Char.IsDigit(strVal[22]))
                {
                  length++;
                }
              }
            }

            strVal = strVal.Substring(0, length);
            strVal = strVal.Replace('T', ' ');
          }

          // Convert.ToDateTime parses with the current culture, so the date order in the text must
          // match it.
          dtTemp = DateOffset(Convert.ToDateTime(strVal), isGoingToServer);
        }
        catch (Exception)
        {
          try
          {
            // If parsing fails, the text is retried after CorrectingDateTime appends missing
            // seconds.
            strVal = CorrectingDateTime(strVal);
            dtTemp = DateOffset(Convert.ToDateTime(strVal), isGoingToServer);
          }
          catch (Exception)
          {
            // When both attempts fail the cell gets an empty string instead of an exception, so
            // bad values are blanked rather than reported.
            strVal = string.Empty;
            return strVal;
          }
        }

        // Time-only input returns only the shifted time and loses the date. With +3 hours, 23:30
        // comes back as the short form of 02:30.
        if (leaveTime)
        {
          return dtTemp.ToShortTimeString();
        }
        else
        {
          return dtTemp;
        }
      }

      // Non-string values such as DateTime cells go through Convert.ToDateTime, and any exception
      // from that conversion propagates to the caller.
      return DateOffset(Convert.ToDateTime(dt), isGoingToServer);
    }

    /// <summary>
    /// Appends seconds only when splitting on space, slash, backslash, colon and dash yields
    /// exactly four pieces, such as a day/month value with hour:minute. Any other shape is returned
    /// unchanged.
    /// </summary>
    protected static string CorrectingDateTime(string dt)
    {
      if (dt.Split(new char[] { ' ', '/', '\\', ':', '-' }).Length == 4)
      {
        return dt + ":00";
      }
      else
      {
        return dt;
      }
    }

    #region Custom Columns

    /// <summary>
    /// Turns a custom column value into the string stored in the database, and null input gives
    /// null. DateTime, Date and Time values are written as yyyy-MM-dd HH:mm:ss.fff, shifted to
    /// server time only when autoAccountForTimezone is set.
    /// </summary>
    public string ConvertCustomColumnValueToDBType(SettingValueTypes vType, object objValue,
      bool autoAccountForTimezone)
    {
      if (objValue == null)
      {
        return null;
      }

      DateTime dtValue;

      switch (vType)
      {
        case SettingValueTypes.Bool:
          // Booleans are stored as "1" or "0" via AdvConvert.ToBoolean.
          return HelperLibrary.AdvConvert.ToBoolean(objValue) ? "1" : "0";

        case SettingValueTypes.DateTime: //normal datetime handle it with autocorrection of timezone offset
          // A blank or whitespace-only string means no value and maps to null instead of failing
          // in Convert.ToDateTime.
          if ((objValue is string) && ((string)objValue).Trim().Length == 0)
          {
            return null;
          }

          dtValue = Convert.ToDateTime(objValue);
          if (autoAccountForTimezone)
          {
            dtValue = DateOffset(dtValue, true);
          }

          return dtValue.ToString("yyyy-MM-dd HH:mm:ss.fff");

        // Handled exactly like DateTime, so the time part is kept and, when requested, shifted as
        // well.
        case SettingValueTypes.Date:
          if ((objValue is string) && ((string)objValue).Trim().Length == 0)
          {
            return null;
          }

          dtValue = Convert.ToDateTime(objValue);
          if (autoAccountForTimezone)
          {
            dtValue = DateOffset(dtValue, true);
          }

          return dtValue.ToString("yyyy-MM-dd HH:mm:ss.fff");

        case SettingValueTypes.Time:
          if ((objValue is string) && ((string)objValue).Trim().Length == 0)
          {
            return null;
          }

          dtValue = Convert.ToDateTime(objValue);
          // Only the time of day is kept, on a fixed day set in the code. A timezone shift can
          // still move that day, e.g. 23:30 plus 3 hours lands on the next day at 02:30.
          dtValue = new DateTime(2000, 1, 1, dtValue.Hour, dtValue.Minute, dtValue.Second, dtValue.Millisecond);
          if (autoAccountForTimezone)
          {
            dtValue = DateOffset(dtValue, true);
          }
          return dtValue.ToString("yyyy-MM-dd HH:mm:ss.fff");

        // All other types use ToString with no further conversion.
        default:
          return objValue.ToString();
      }
    }

    #endregion

    #endregion

    /// <summary>
    /// For each DataSet, the empty int array selects the index-based overload, so only
    /// auto-detected DateTime columns are shifted. Null entries in the array are skipped by that
    /// overload.
    /// </summary>
    internal void ApplyDateOffsetCalculations(bool isGoingToServer, params DataSet[] dsList)
    {
      if (dsList != null)
      {
        for (int i = 0; i < dsList.Length; i++)
        {
          this.ApplyDateOffsetCalculations(true, isGoingToServer, ref dsList[i], new int[0]);
        }
      }
    }

    /// <summary>
    /// Convenience overload that turns on auto-detection in addition to the named columns.
    /// </summary>
    internal void ApplyDateOffsetCalculations(bool isGoingToServer, ref DataSet ds, params string[] dateColumns)
    {
      this.ApplyDateOffsetCalculations(true, isGoingToServer, ref ds, dateColumns);
    }

    internal void ApplyDateOffsetCalculations(bool autoDetectDateTimeColumns,
      bool isGoingToServer, ref DataSet ds, params string[] dateColumns)
    {
      // A null DataSet or one without tables is left alone.
      if (ds == null || ds.Tables.Count == 0)
      {
        return;
      }

      ArrayList<int> dateColumnsList = new ArrayList<int>();

      // Column names are resolved per table, so a name present in only some tables affects just
      // those, and names not found are ignored.
      foreach (DataTable dt in ds.Tables)
      {
        // The list is cleared for each table because the per-table method sorts it and adds
        // detected columns to it.
        dateColumnsList.Clear();

        if (dateColumns != null)
        {
          int index;

          foreach (string columnName in dateColumns)
          {
            index = dt.Columns.IndexOf(columnName);
            if (index >= 0)
            {
              dateColumnsList.Add(index);
            }
          }
        }

        this.ApplyDateOffsetCalculations(autoDetectDateTimeColumns, isGoingToServer, dt, dateColumnsList);
      }
    }

    /// <summary>
    /// Applies the same column indexes to every table, so they must be valid positions in each one.
    /// </summary>
    protected void ApplyDateOffsetCalculations(bool autoDetectDateTimeColumns,
      bool isGoingToServer, ref DataSet ds, params int[] dateColumnsParams)
    {
      if (ds == null || ds.Tables.Count == 0)
      {
        return;
      }

      ArrayList<int> dateColumns = new ArrayList<int>();

      foreach (DataTable dt in ds.Tables)
      {
        dateColumns.Clear();

        if (dateColumnsParams != null)
        {
          dateColumns.AddRange(dateColumnsParams);
        }

        this.ApplyDateOffsetCalculations(autoDetectDateTimeColumns, isGoingToServer, dt, dateColumns);
      }
    }

    /// <summary>
    /// Offsets the given columns of one table, plus its DateTime columns other than DOB and
    /// ServerTime when autoDetectDateTimeColumns is set.
    /// </summary>
    private void ApplyDateOffsetCalculations(bool autoDetectDateTimeColumns,
      bool isGoingToServer, DataTable dt, ArrayList<int> dateColumns)
    {
      int index;

      // Sorting is required before BinarySearch below, and it mutates the list the caller passed
      // in.
      dateColumns.Sort();

      if (autoDetectDateTimeColumns)
      {
        index = 0;
        foreach (DataColumn dc in dt.Columns)
        {
          // DOB and ServerTime are matched by caption, case-insensitively, and skipped only during
          // auto-detection. An explicitly requested DOB column is still shifted.
          if (String.Compare(dc.Caption, "DOB", true) == 0 ||
            String.Compare(dc.Caption, "ServerTime", true) == 0)
          {
            index++;
            continue;
          }

          if (dc.DataType == typeof(DateTime))
          {
            // The BinarySearch check keeps an index from being added twice, so a column both named
            // and detected is shifted only once.
            if (dateColumns.BinarySearch(index) < 0)
            {
              dateColumns.BinaryAdd(index);
            }
          }
          index++;
        }
      }
      // Every listed cell of every row goes through DateOffsetObj. A string cell that cannot be
      // parsed ends up as an empty string.
      foreach (DataRow dr in dt.Rows)
      {
        foreach (int i in dateColumns)
        {
          dr[i] = this.DateOffsetObj(dr[i], isGoingToServer);
        }
      }
    }

    /// <summary>
    /// Uses "ColumnValue" as the value column name.
    /// </summary>
    internal void ApplyDateOffsetCalculations_CustomColumnValues(ref DataSet ds, bool isGoingToServer)
    {
      this.ApplyDateOffsetCalculations_CustomColumnValues(ref ds, isGoingToServer, "ColumnValue");
    }

    /// <summary>
    /// Custom column values are stored as text next to their type id, so a cell is shifted only
    /// when its row declares a date or time type and asks for timezone handling.
    /// </summary>
    internal void ApplyDateOffsetCalculations_CustomColumnValues(ref DataSet ds, bool isGoingToServer,
      string columnValueName)
    {
      if (ds == null)
      {
        return;
      }

      int index, settingValueTypeSysIndx, autoAccountIndx;

      foreach (DataTable dt in ds.Tables)
      {
        index = dt.Columns.IndexOf(columnValueName);
        settingValueTypeSysIndx = dt.Columns.IndexOf("SettingValueTypeSys");
        autoAccountIndx = dt.Columns.IndexOf("AutoAccountForTimezone");

        // A table is processed only if it has all three columns: the value, SettingValueTypeSys
        // and AutoAccountForTimezone.
        if (index >= 0 && settingValueTypeSysIndx >= 0 && autoAccountIndx >= 0)
        {
          foreach (DataRow dr in dt.Rows)
          {
            // Rows where any of the three cells is null or DBNull are skipped.
            if (dr[settingValueTypeSysIndx] != null && dr[settingValueTypeSysIndx] != DBNull.Value &&
              dr[index] != null && dr[index] != DBNull.Value &&
              dr[autoAccountIndx] != null && dr[autoAccountIndx] != DBNull.Value)
            {
              int intVal = Convert.ToInt32(dr[settingValueTypeSysIndx]);
              bool autoAccountForTimezone = AdvConvert.ToBoolean(dr["AutoAccountForTimezone"]);

              // Type ids outside SettingValueTypes are ignored rather than cast.
              if (Enum.IsDefined(typeof(SettingValueTypes), intVal))
              {
                SettingValueTypes vType = (SettingValueTypes)intVal;

                // Only DateTime, Date and Time values with the flag set are shifted; Time strings
                // come back as short time text via DateOffsetObj.
                if (autoAccountForTimezone && (vType == SettingValueTypes.DateTime ||
                  vType == SettingValueTypes.Date || vType == SettingValueTypes.Time))
                {
                  dr[index] = this.DateOffsetObj(dr[index], isGoingToServer);
                }
              }
            }
          }
        }
      }
    }

    #region LoadData

    /// <summary>
    /// Raised by Logout only while a session is held; handler exceptions are traced and do not stop
    /// the logout.
    /// </summary>
    public event EventHandler BeforeLogout;
    /// <summary>
    /// Raised through OnLogin at the end of a successful LoginCheck.
    /// </summary>
    public event EventHandler AfterLogin;
    /// <summary>
    /// Raised by LoadSQL before it rethrows, when IsConnectionLostException recognizes the error.
    /// </summary>
    public event EventHandler<EventArgs<Exception>> ConnectionLost;
    /// <summary>
    /// Relayed from the client's async completion; when nobody subscribes, errors are only traced.
    /// </summary>
    public event SQLLoadDataAsync DataAsyncCompleted;
    /// <summary>
    /// Raised by LoginCheck only for an ExpiredException, carrying the user and a fixed message.
    /// </summary>
    public event EventHandler<EventArgs<LoginCheckItem, string>> Expired;

    protected DASytariaWS WS
    {
      get { return this.ws; }
      set { this.ws = value; }
    }

    /// <summary>
    /// Login session data; Logout reads SessionSys from its first row to close the session on the
    /// server.
    /// </summary>
    DataSet session;
    /// <summary>
    /// Security group ids checked by CheckSecurity with BinarySearch, so the list must be sorted
    /// ascending; null means no rights.
    /// </summary>
    ArrayList<int> userSecurityObj;
    /// <summary>
    /// Status keys read from the first login row.
    /// </summary>
    int inStatusSys, outStatusSys, unavailableStatusSys;
    /// <summary>
    /// Created once in the constructor and used for every license validation by this instance.
    /// </summary>
    private EBEncryption encLicense;
    /// <summary>
    /// Result of the last license validation; reset at the start of LoginCheck.
    /// </summary>
    EBApplicationSecurity appSec;

    LoginCheckItem currentUser;

    public LoginCheckItem CurrentUser
    {
      get { return currentUser; }
      // Replacing the user with a different value, including null, disposes the previous
      // LoginCheckItem, so callers must not keep using an old instance.
      protected set
      {
        if (currentUser != value && currentUser != null)
        {
          currentUser.Dispose();
          currentUser = null;
        }
        currentUser = value;
      }
    }

    /// <summary>
    /// LoggedInUserName, LoggedInPassword and LoggedInWindowsAuthentication are recorded at the
    /// start of LoginCheck, before the server answers, and reset by Logout.
    /// </summary>
    public string LoggedInUserName
    {
      get;
      protected set;
    }

    public string LoggedInPassword
    {
      get;
      protected set;
    }

    public bool LoggedInWindowsAuthentication
    {
      get;
      protected set;
    }

    public DAServer()
    {
      this.ws = new DASytariaWS();
      this.encLicense = new EBEncryption();
      // Subscribes once here; Init subscribes only when it has to create a new client.
      this.ws.SQLLoadDataAsyncCompleted += new SQLLoadDataAsync(ws_SQLLoadDataAsyncCompleted);
    }

    public static string CorrectWebServiceUrl(string webServiceReference,
      string defaultURL = "http://localhost/evtario")
    {
      if (string.IsNullOrWhiteSpace(webServiceReference))
      {
        webServiceReference = defaultURL ?? string.Empty;
      }

      // The whole address is lowercased first, so the service path is removed whether or not it
      // was given, and the suffix is not doubled.
      webServiceReference = webServiceReference.ToLower(CultureInfo.CurrentCulture)
        .Replace("webservice/service.asmx", "");
      // Only one trailing slash is removed.
      if (webServiceReference.EndsWith("/"))
      {
        webServiceReference = webServiceReference.Remove(webServiceReference.Length - 1);
      }

      // Addresses without a scheme default to http.
      if (!webServiceReference.StartsWith("http://") && !webServiceReference.StartsWith("https://"))
      {
        webServiceReference = "http://" + webServiceReference;
      }
      webServiceReference += "/WebService/Service.asmx";

      return webServiceReference;
    }

    public void Init(string webServiceReference)
    {
      webServiceReference = CorrectWebServiceUrl(webServiceReference);

      // Re-initializing with the same normalized URL keeps the current client and login.
      if (this.ws != null && this.ws.URL == webServiceReference)
      {
        return;
      }

      // A different URL ends the current login first, so no session outlives the service it
      // belongs to.
      this.Logout();

      if (this.ws == null)
      {
        this.ws = new DASytariaWS();
        this.ws.SQLLoadDataAsyncCompleted += new SQLLoadDataAsync(ws_SQLLoadDataAsyncCompleted);
      }
      this.ws.URL = webServiceReference;
      System.Diagnostics.Trace.WriteLine("[DAServer]: " + webServiceReference);
    }

    void ws_SQLLoadDataAsyncCompleted(SQLLoadDataCompletedAsyncEventArgs e)
    {
      this.AfterSQLLoadDataAsyncCompleted(e);

      if (this.DataAsyncCompleted != null)
      {
        this.DataAsyncCompleted(e);
      }
      else if (e.Error != null)
      {
        System.Diagnostics.Trace.WriteLine(AdvMessageBox.PrintExceptionRec(e.Error));
      }
    }

    private void AfterSQLLoadDataAsyncCompleted(SQLLoadDataCompletedAsyncEventArgs e)
    {
      try
      {
        if (!string.IsNullOrEmpty(e.Query))
        { }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
      }
    }

    public DataSet LoadSQL(string procName, Items parameters)
    {
      return this.LoadSQL(procName + this.PrepareParameters(parameters));
    }

    public DataSet LoadSQL(string query, bool supportCompressionAndXML = true)
    {
      // Returns the client's result as is, which may be null.
      try
      {
        return this.ws.LoadSQLFromWeb(query, supportCompressionAndXML);
      }
      catch (Exception ex)
      {
        // Listeners are told about a lost connection before the error is wrapped in a PException,
        // so they see the original exception.
        if (DAServer.IsConnectionLostException(ex) && this.ConnectionLost != null)
        {
          this.ConnectionLost(this, new EventArgs<Exception>(ex));
        }
        throw new PException(ex.Message, ex);
      }
    }

    /// <summary>
    /// Runs many statements in batches and merges the results. A null or empty list gives null, and
    /// a blank query throws before anything is sent.
    /// </summary>
    public DataSet LoadSQL(List<string> queries, bool validateOutputResult = true,
      bool splitQueries = false)
    {
      if (queries == null || queries.Count == 0)
      {
        return null;
      }

      if (queries.Exists(string.IsNullOrWhiteSpace))
      {
        throw new ArgumentException("Query cannot be blank.");
      }

      DataSet dsResult, ds = new DataSet();
      // Batches of DASettings.BatchSize are used only when splitQueries is set, batch sync is
      // enabled and the size is positive; otherwise the batch size is 1500.
      int batchSize = splitQueries && DASettings.EnableBatchSync && DASettings.BatchSize > 0 ? DASettings.BatchSize : 1500;

      // With 3200 queries and batches of 1500 this gives three round trips carrying 1500, 1500 and
      // 200 statements.
      int totalLoop = (int)Math.Ceiling(queries.Count / (double)batchSize);

      for (int i = 0; i < totalLoop; i++)
      {
        IEnumerable<string> queryList = queries.Skip(i * batchSize).Take(batchSize);
        // One batch is sent as a single request with its statements separated by newlines.
        string qry = string.Join("\n", queryList);

        dsResult = this.LoadSQL(qry);
        // With validation on, each statement must return exactly one table; any other count
        // disposes the result and throws.
        if (validateOutputResult && dsResult != null && dsResult.Tables.Count != queryList.Count())
        {
          dsResult.Dispose();
          throw new PException("Unexpected data tables count.");
        }

        if (dsResult != null)
        {
          // DataSet.Merge combines tables by name, so same-named tables from different batches end
          // up as one table.
          ds.Merge(dsResult);
        }
      }

      return ds;
    }

    /// <summary>
    /// Sends two statements that must return two tables; a missing Versions table or an
    /// incompatible service makes LoadSQL throw. The result itself is discarded.
    /// </summary>
    public void CheckWebServiceCompatibility()
    {
      DataSet ds = null;

      var queryList = new List<string>
      {
        "SELECT 1 AS Col",
        "SELECT * FROM Versions WHERE 1=2",
      };

      try
      {
        ds = this.LoadSQL(queryList, true, false);
      }
      finally
      {
        if (ds != null)
        {
          ds.Dispose();
          ds = null;
        }
      }
    }

    #endregion

    #region Misc

    /// <summary>
    /// Returns the host's addresses as a comma-separated list, or an empty string when none
    /// qualify. DNS lookup failures propagate.
    /// </summary>
    public static string GetMachineIPs()
    {
      IPAddress[] ips;
      string ipAddress = string.Empty;

      //Get all local IPs
      ips = Dns.GetHostAddresses(Dns.GetHostName());

      if (ips.Length > 0)
      {
        for (int i = 0; i < ips.Length; i++)
        {
          // Any address whose text contains a colon is dropped, so only IPv4 addresses are listed.
          if (!ips[i].IsIPv6LinkLocal && !ips[i].IsIPv6Multicast
            && !ips[i].IsIPv6SiteLocal && !ips[i].ToString().Contains(":"))
          {
            if (ipAddress != string.Empty)
            {
              ipAddress += ", ";
            }
            ipAddress += ips[i].ToString();
          }
        }
      }

      return ipAddress;
    }

    /// <summary>
    /// Uses this instance's DateOffset, so DateTime parameters are shifted by the current server
    /// offset.
    /// </summary>
    public string PrepareParameters(Items parameters, bool supportUnicode = true)
    {
      return DAServer.PrepareParameters(parameters, new DateOffsetDelegate(this.DateOffset), supportUnicode);
    }

    public static string PrepareParameters(Items parameters, DateOffsetDelegate dateOffset,
      bool supportUnicode = true)
    {
      if (parameters == null)
      {
        return string.Empty;
      }

      StringBuilder sb = new StringBuilder();
      int count = 0;

      try
      {
        foreach (Item item in parameters)
        {
          if (item == null)
          {
            // A null entry is rejected rather than skipped, so the parameter list cannot silently
            // lose a position.
            throw new ProgramException("Invalid database parameters.");
          }

          Item<object, object> param = item;

          try
          {
            if (count > 0)
            {
              sb.Append(", ");
            }

            // An item with an empty name is written positionally, as a bare literal.
            if (!string.IsNullOrEmpty(param.Value as string))
            {
              sb.Append(string.Format("@{0}= ", param.Value));
            }

            // Null and DBNull become NULL.
            if (param.Tag == null || param.Tag is DBNull)
            {
              sb.Append("NULL");
            }
            else if (param.Tag is char || param.Tag is string)
            {
              // Text is wrapped in quotes with each ' doubled, e.g. O'Neil becomes N'O''Neil';
              // without supportUnicode the N prefix is omitted.
              sb.Append(string.Format("{0}'{1}'", supportUnicode ? "N" : "",
                Convert.ToString(param.Tag).Replace("'", "''")));
            }
            else if (param.Tag is Guid)
            {
              // Guids are quoted strings.
              sb.Append(string.Format("'{0}'", Convert.ToString(param.Tag).Replace("'", "''")));
            }
            else if (param.Tag is DateTime)
            {
              // Any name containing DOB, in any case, keeps its value unshifted, as does every
              // date when no delegate is given; other dates are converted to server time first.
              if (dateOffset == null || Convert.ToString(param.Value).ToUpper().Contains("DOB"))
              {
                sb.Append(string.Format("'{0}'", ((DateTime)param.Tag).ToString("yyyy-MM-dd HH:mm:ss.fff")));
              }
              else
              {
                sb.Append(string.Format("'{0}'",
                  dateOffset((DateTime)param.Tag, true).ToString("yyyy-MM-dd HH:mm:ss.fff")));
              }
            }
            else if (param.Tag is bool)
            {
              // Booleans become 1 or 0.
              sb.Append((bool)param.Tag ? '1' : '0');
            }
            else if (param.Tag is byte[])
            {
              sb.Append("0x");
              // Byte arrays become a 0x-prefixed hex literal.
              sb.Append(Encryption.ConvertToHex((byte[])param.Tag));
            }
            else
            {
              // Numbers and other values use Convert.ToString with no quoting.
              sb.Append(Convert.ToString(param.Tag));
            }
          }
          catch (Exception ex)
          {
            // Formatting failures are wrapped in a PException with the same message as the
            // null-entry check.
            throw new PException("Invalid database parameters.", ex);
          }

          count++;
        }

        return sb.ToString();
      }
      finally
      {
        sb = null;
      }
    }

    /// <summary>
    /// Walks the exception and its inner exceptions. A WebException at any level counts, and so
    /// does a SoapException whose message reports a failed SQL Server connection.
    /// </summary>
    public static bool IsConnectionLostException(Exception ex)
    {
      if (ex is WebException || (ex is System.Web.Services.Protocols.SoapException &&
        ex.Message != null && ex.Message.ToLower().Contains("error occurred while establishing a connection to sql server")))
      {
        return true;
      }

      if (ex.InnerException == null)
      {
        return false;
      }

      return DAServer.IsConnectionLostException(ex.InnerException);
    }

    /// <summary>
    /// Joins the items' string forms with the separator; a null collection gives an empty string.
    /// </summary>
    public static string List2String(System.Collections.ICollection coll, string separator)
    {
      StringBuilder sb = new StringBuilder();
      int i = 0;

      if (coll != null)
      {
        foreach (object obj in coll)
        {
          if (i > 0)
          {
            sb.Append(separator);
          }
          sb.Append(Convert.ToString(obj));
          i++;
        }
      }

      return sb.ToString();
    }

    /// <summary>
    /// Pairs alternating names and values, e.g. ("OrganizationSys", 5, "All", null) gives two
    /// Items. An odd count throws, and each name is read with ToString.
    /// </summary>
    public static Items GetParameters(params object[] nameValue)
    {
      if (nameValue.Length % 2 != 0)
      {
        throw new Exception("nameValue parameter must have even number of items");
      }

      Items items = new Items();

      for (int i = 0; i < nameValue.Length; i += 2)
      {
        items.Add(new Item(nameValue[i].ToString(), nameValue[i + 1]));
      }

      return items;
    }

    /// <summary>
    /// A null DataSet gives an empty list instead of null.
    /// </summary>
    public static List<T> StaticListFromDataSet<T>(DataSet dataSetCopy)
    {
      var listResult = new List<T>();

      if (dataSetCopy != null)
      {
        listResult = dataSetCopy.ToList<T>();
      }

      return listResult;
    }

    /// <summary>
    /// Removes dashes, slashes, backslashes, parentheses and spaces; dots and other characters are
    /// kept.
    /// </summary>
    public static string UnformatPhoneNumber(string str)
    {
      if (string.IsNullOrEmpty(str))
        return str;

      str = str.Replace("-", string.Empty);
      str = str.Replace("\\", string.Empty);
      str = str.Replace("/", string.Empty);
      str = str.Replace("(", string.Empty);
      str = str.Replace(")", string.Empty);
      str = str.Replace(" ", string.Empty);

      return str;
    }

    /// <summary>
    /// Same as the two-argument form with parentheses around the area code.
    /// </summary>
    public static string FormatPhoneNumber(string str)
    {
      return FormatPhoneNumber(str, true);
    }

    public static string FormatPhoneNumber(string str, bool parenthesis)
    {
      if (str == null)
        return null;

      // Kept so that inputs of unsupported length are returned exactly as given, formatting
      // included.
      string originalStr = str.Substring(0);
      str = UnformatPhoneNumber(str);

      // Input with no digits left or only zeros becomes an empty string.
      if (str.Length == 0 || str.Replace("0", string.Empty).Length == 0)
        return string.Empty;

      // Ten digits such as 1234567890 become (123) 456-7890, or 123-456-7890 without parentheses,
      // and seven digits become 123-4567.
      if (str.Length == 10)
      {
        if (parenthesis)
          str = string.Format("({0}) {1}-{2}", str.Substring(0, 3), str.Substring(3, 3), str.Substring(6));
        else
          str = string.Format("{0}-{1}-{2}", str.Substring(0, 3), str.Substring(3, 3), str.Substring(6));
      }
      else if (str.Length == 7)
        str = string.Format("{0}-{1}", str.Substring(0, 3), str.Substring(3));
      else
        return originalStr;

      return str;
    }

    #endregion

    #region Constructors

    /// <summary>
    /// Uses a fresh client so the instance's own connection and login are untouched. It is true
    /// only when the first cell of the first table reads "1"; transport errors propagate.
    /// </summary>
    public static bool TestConnection(string url)
    {
      DASytariaWS ws_server = new DASytariaWS();
      url = DAServer.CorrectWebServiceUrl(url);
      ws_server.URL = url;

      DataSet ds = ws_server.LoadSQLFromWeb("SELECT '1'", false);

      if (ds != null && ds.Tables.Count > 0 && ds.Tables[0].Rows[0][0].ToString() == "1")
        return true;

      return false;
    }

    /// <summary>
    /// Reads the server's GetDate and resets the local clock when it differs from local Now by more
    /// than one minute in either direction.
    /// </summary>
    public static void CheckSystemTime()
    {
      DataSet ds;
      string url = CorrectWebServiceUrl(DASettings.WebServiceAddress);
      DASytariaWS ws_server = new DASytariaWS { URL = url };
      ds = ws_server.LoadSQLFromWeb("SELECT GetDate() As ServerTime");
      if (ds != null && ds.Tables != null && ds.Tables.Count > 0)
      {
        DateTime serverTime = (DateTime)ds.Tables[0].Rows[0]["ServerTime"];
        if (Math.Abs(serverTime.Subtract(DateTime.Now).TotalMinutes) > 1)
        {
          SetSystemTimeToServerTime(serverTime);
        }
      }
    }

    /// <summary>
    /// The server time is taken as local and converted to UTC, then moved by the configured server
    /// offset minus the client offset before SetSystemTime reads it as UTC. With a client offset of
    /// 300 and a setting of 480 on a UTC-5 machine, 09:00 becomes 14:00 UTC and then 17:00. Any
    /// exception is swallowed.
    /// </summary>
    public static void SetSystemTimeToServerTime(DateTime serverTime)
    {
      try
      {
        var serverTimeAdjusted = serverTime.ToUniversalTime();
        TimeSpan offset = new TimeSpan(0, DASettings.ServerTimeZoneOffSet ?? 0, 0);
        serverTimeAdjusted = serverTimeAdjusted.Add(offset - ClientTimeZoneOffset);
        SYSTEMTIME systemTime = new SYSTEMTIME();
        systemTime.wYear = (short)serverTimeAdjusted.Year;
        systemTime.wMonth = (short)serverTimeAdjusted.Month;
        systemTime.wDay = (short)serverTimeAdjusted.Day;
        systemTime.wHour = (short)serverTimeAdjusted.Hour;
        systemTime.wMinute = (short)serverTimeAdjusted.Minute;
        systemTime.wSecond = (short)serverTimeAdjusted.Second;
        SetSystemTime(ref systemTime);
      }
      catch (Exception)
      {

      }
    }

    /// <summary>
    /// Runs LoginCheck against a throwaway instance to validate credentials and license. It returns
    /// true when no exception is thrown; otherwise the exception propagates after the temporary
    /// instance is disposed.
    /// </summary>
    public static bool TestAuthentication(string url, string userName, string password,
      bool isWinAuth)
    {
      if (!isWinAuth)
      {
        if (string.IsNullOrEmpty(userName) || string.IsNullOrEmpty(password))
        {
          throw new NonEmailedException("User Name and Password cannot be empty.");
        }
      }

      Items paramsList = new Items();
      DAServer temp = new DAServer();
      try
      {
        // For a base address such as server/app, the suffix added here is stripped and re-added by
        // CorrectWebServiceUrl, leaving a single copy.
        url = url + "/WebService/Service.asmx";
        temp.Init(url);

        paramsList.Add(new Item("UserName", userName));
        paramsList.Add(new Item("Password", password));
        paramsList.Add(new Item("WindowsAuthentication", isWinAuth));

        // supportUnicode is false, so the credentials are sent as plain '...' literals without the
        // N prefix.
        DataSet dsLoginAuthentication = temp.LoadSQL("Exec dbo.LoginCheck " + temp.PrepareParameters(paramsList, false), false);

        if (dsLoginAuthentication == null || dsLoginAuthentication.Tables.Count == 0)
        {
          throw new NonEmailedException("Invalid User Name or Password.");
        }

        // Read as (Intranet == 1 and Windows auth) or not Windows auth: password logins always
        // pass this check, while Windows logins require Intranet to be 1.
        if (Convert.ToInt32(dsLoginAuthentication.Tables[0].Rows[0]["Intranet"]) == 1 &&
          isWinAuth == true || !isWinAuth)
        {
          // The license result is stored on the temporary instance, which is disposed in finally,
          // so only success or an exception reaches the caller.
          temp.appSec = ValidateKeyEx(dsLoginAuthentication.Tables[0].Rows[0]["LicenseKey"],
            temp.encLicense,
            Convert.ToInt32(dsLoginAuthentication.Tables[0].Rows[0]["OrganizationSys"]),
            Convert.ToInt32(dsLoginAuthentication.Tables[0].Rows[0]["PrimaryOrganizationSys"]));
        }
        else
        {
          throw new PException("Windows Authentication is not allowed for Cloud Customers");
        }
      }
      finally
      {
        if (temp != null)
        {
          temp.Dispose();
        }
      }

      return true;
    }

    #endregion

    #region LoginLogout

    /// <summary>
    /// Ends the server session when one is held, then resets user, credentials and the stored
    /// server time; ClearLogin runs in finally even if this throws.
    /// </summary>
    public void Logout()
    {
      try
      {
        if (this.session != null)
        {
          int sessionSys = Convert.ToInt32(session.Tables[0].Rows[0]["SessionSys"]);
          if (this.BeforeLogout != null)
          {
            try
            {
              this.BeforeLogout(this, EventArgs.Empty);
            }
            catch (Exception ex)
            {
              System.Diagnostics.Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
            }
          }

          Items paramsList = new Items();
          paramsList.Add(new Item("SessionSys", sessionSys));

          try
          {
            // Closing the session is sent asynchronously and not awaited, and errors from starting
            // the call are ignored.
            this.ws.LoadSQLFromWebAsync("Exec dbo.SetSession " + this.PrepareParameters(paramsList));
          }
          catch (Exception)
          { }
        }

        this.session = null;
        this.currentUser = null;

        // The stored server offset is kept, so server-time conversions keep working after logout.
        this.lastServerDateTime = null;

        this.LoggedInPassword = this.LoggedInUserName = string.Empty;
        this.LoggedInWindowsAuthentication = false;
      }
      finally
      {
        ClearLogin();
      }
    }

    /// <summary>
    /// Resets only the security ids and session, leaving the user and credentials untouched.
    /// </summary>
    protected void ClearLogin()
    {
      this.userSecurityObj = null;
      this.session = null;
    }

    /// <summary>
    /// Logs in and returns the login DataSet. Order matters: the service is checked for
    /// compatibility, credentials are recorded and sent, the user is built, the server offset is
    /// read, the license is validated and AfterLogin is raised.
    /// </summary>
    public DataSet LoginCheck(string userName, string password, string webServiceAddress,
      bool windowsAuthentication = false)
    {
      this.userSecurityObj = null;
      this.appSec = null;
      // Runs before the credentials are sent, so an incompatible service fails without attempting
      // a login.
      this.CheckWebServiceCompatibility();

      Items paramsList = new Items();

      paramsList.Add(new Item("UserName", userName));
      paramsList.Add(new Item("Password", password));
      paramsList.Add(new Item("WindowsAuthentication", windowsAuthentication));

      this.LoggedInUserName = userName;
      this.LoggedInPassword = password;
      this.LoggedInWindowsAuthentication = windowsAuthentication;

      DataSet ds = this.LoadSQL("Exec dbo.LoginCheck " + this.PrepareParameters(paramsList, false));

      if (ds != null && ds.Tables.Count > 0)
      {
        // The inactive-user and inactive-organization throws happen before the try below, so its
        // cleanup and the Expired event do not run for them.
        if (ds.Tables[0].Columns.Contains("ActiveUser") &&
          ds.Tables[0].Rows[0]["ActiveUser"].ToString() == "0")
        {
          throw new PException(
            "Your account has been removed.  Please contact Sytaria support at (555) 010-0199 or support@vendor.example for assistance.");
        }

        if (ds.Tables[0].Columns.Contains("ActiveOrganization") &&
          ds.Tables[0].Rows[0]["ActiveOrganization"].ToString() == "0")
        {
          throw new PException(
            "Your organization has been disabled.  Please see your administrator or contact " +
            "Sytaria support at (555) 010-0199 or support@vendor.example for assistance.");
        }

        // Only the first LoginCheckItem becomes CurrentUser; the setter disposes any previous
        // user.
        ArrayList<LoginCheckItem> temp = LoginCheckItem.Create(ds);
        if (temp != null && temp.Count > 0)
        {
          this.CurrentUser = temp[0];
          this.CurrentUser.WebServiceAddress = webServiceAddress;
          this.currentUser.PlainTextPassword = password;
        }
      }

      try
      {
        if (ds != null)
        {
          // FirstName and LastName are added as empty columns when the login result lacks them, so
          // later readers can rely on them existing.
          if (!ds.Tables[0].Columns.Contains("FirstName"))
          {
            ds.Tables[0].Columns.Add("FirstName");
          }
          if (!ds.Tables[0].Columns.Contains("LastName"))
          {
            ds.Tables[0].Columns.Add("LastName");
          }
          // Same rule as in TestAuthentication: Windows logins need Intranet set to 1, and
          // password logins pass.
          if (Convert.ToInt32(ds.Tables[0].Rows[0]["Intranet"]) == 1 &&
            windowsAuthentication == true || !windowsAuthentication)
          {
            this.inStatusSys = Convert.ToInt32(ds.Tables[0].Rows[0]["InStatusSys"]);
            this.outStatusSys = Convert.ToInt32(ds.Tables[0].Rows[0]["OutStatusSys"]);
            this.unavailableStatusSys = Convert.ToInt32(ds.Tables[0].Rows[0]["UnavailableStatusSys"]);

            // The offset is read in minutes and is required; without it the login fails rather
            // than running with unshifted dates.
            int index = ds.Tables[0].Columns.IndexOf("ServerTimeZoneOffset");
            if (index >= 0)
            {
              this.serverTimeZoneOffset = new TimeSpan(0,
                Convert.ToInt32(ds.Tables[0].Rows[0][index]), 0);
            }
            else
            {
              throw new PException("ServerTimeZoneOffset is missing");
            }

            System.Diagnostics.Trace.WriteLine(string.Format(
              "[TimeZone]: ServerTimeZoneOffset: {0}, ClientTimeZoneOffset: {1}",
              ServerTimeZoneOffset.ToString(), ClientTimeZoneOffset.ToString()));

            System.Diagnostics.Trace.WriteLine("Validating EvtaRio License");
            // Needs CurrentUser to be set, since the key and organization ids come from it.
            this.ValidateKeyEx();

            this.OnLogin();
          }
          else
          {
            throw new PException("Windows Authentication is not allowed for Cloud Customers");
          }
        }
        else
        {
          throw new NonEmailedException("Invalid User Name or Password.");
        }
      }
      catch (Exception ex)
      {
        // The event args capture the user before it is cleared, so Expired handlers still see who
        // tried to log in.
        EventArgs<LoginCheckItem, string> e =
          new EventArgs<LoginCheckItem, string>(CurrentUser, "Your license key is expired.");

        this.CurrentUser = null;
        ds = null;

        this.userSecurityObj = null;

        if (this.session != null)
        {
          this.Logout();
        }

        // Only an ExpiredException raises Expired; every failure is rethrown after the state is
        // cleared.
        if (ex is ExpiredException && this.Expired != null)
        {
          this.Expired(this, e);
        }

        throw;
      }

      return ds;
    }

    #region LicenseKey

    private void ValidateKeyEx()
    {
      // Stores the validation result in appSec for this instance.
      this.appSec = ValidateKeyEx(this.currentUser.LicenseKey, this.encLicense,
        this.CurrentUser.OrganizationSys, this.CurrentUser.PrimaryOrganizationSys);
    }

    private static EBApplicationSecurity ValidateKeyEx(object licenseKey, EBEncryption encLicense,
      int? organizationSys, int? primaryOrganizationSys)
    {
      object obj;
      EBApplicationSecurity securityEntry = null;

      // Without a key object or an encryptor no check is made and null is returned.
      if (licenseKey == null || encLicense == null)
      {
        return securityEntry;
      }
      else if (licenseKey != null)
      {
        obj = licenseKey;
        // A DBNull key from the database is treated as an expired or invalid license.
        if (obj != null && !(obj is DBNull))
        {
          // The organization ids must have values here, since .Value is read on both.
          securityEntry = encLicense.ValidateKeyEx(Convert.ToString(obj),
            organizationSys.Value, primaryOrganizationSys.Value);
        }
        else
        {
          throw new ExpiredException(
            "Your current version is expired" +
            ", Invalid LicenseKey" +
            ".\r\nGo to this link to upgrade your version https://updates.example/Releases.aspx");
        }
      }

      return securityEntry;
    }

    #endregion

    /// <summary>
    /// Handler exceptions are traced and swallowed, so a failing subscriber does not undo a
    /// completed login.
    /// </summary>
    protected void OnLogin()
    {
      try
      {
        if (this.AfterLogin != null)
        {
          this.AfterLogin(this, EventArgs.Empty);
        }
      }
      catch (Exception ex)
      {
        System.Diagnostics.Trace.WriteLine(AdvMessageBox.PrintExceptionRec(ex));
      }
    }

    #endregion

    #region Misc

    /// <summary>
    /// Returns SecurityGroup that is enabled for the current user
    /// </summary>
    /// <param name="securityGroup">Requested SecurityGroup</param>
    /// <returns>Returns true if the current user has rights to the requested SecurityGroup</returns>
    public bool CheckSecurity(SecurityGroup securityGroup)
    {
      if (userSecurityObj == null)
      {
        return false;
      }
      // BinarySearch relies on userSecurityObj being sorted ascending; a missing id returns a
      // negative index and thus false.
      return (userSecurityObj.BinarySearch((int)securityGroup) >= 0);
    }

    #endregion

    #region Picture Handling

    /// <summary>
    /// Pass-through to the web-service client; this overload and the two below add no caching or
    /// conversion.
    /// </summary>
    public byte[] DownloadPicture(string fileName)
    {
      return this.WS.DownloadPicture(fileName);
    }

    public byte[] DownloadPicture(string fileName, int width, int height)
    {
      return this.WS.DownloadPicture(fileName, width, height);
    }

    public DataSet DownloadPicture(List<string> fileNameList, int width, int height)
    {
      return this.WS.DownloadPicture(fileNameList, width, height);
    }

    /// <summary>
    /// Turns downloaded bytes into an Image. Null bytes give null, and undecodable data is traced
    /// with the file name and also gives null.
    /// </summary>
    public static System.Drawing.Image ConvertBytesToImage(byte[] imageBytes, string fileName)
    {
      MemoryStream ms = null;

      try
      {
        if (imageBytes == null)
        {
          return null;
        }

        ms = new MemoryStream(imageBytes);
        try
        {
          // The stream is left open on success because an Image read from a stream needs that
          // stream for its whole lifetime.
          return System.Drawing.Image.FromStream(ms);
        }
        catch (ArgumentException ex)
        {
          System.Diagnostics.Trace.WriteLine(new ArgumentException(
            string.Format("Invalid Image Data '{0}'", fileName), ex));
          // On failure the stream has no image depending on it and is disposed here.
          ms.Dispose();
          return null;
        }
      }
      finally
      {
        ms = null;
      }
    }

    #endregion

    #region IDisposable Members

    public void Dispose()
    {
      try
      {
        // Logout errors are ignored so that the client is still disposed.
        this.Logout();
      }
      catch (Exception)
      { }

      if (this.ws != null)
      {
        this.ws.Dispose();
      }

      if (this.session != null)
      {
        this.session.Dispose();
      }
    }

    #endregion
  }
}
