/*
 * Builds EXEC statements for the stored procedures of a local SQL Server database, runs them
 * through SqlClient, and creates, backs up and upgrades that database's files. Most query builders
 * come in groups: one overload takes a ready ArrayList<Item> and holds the procedure name, while
 * the others copy typed arguments or the fields of a BD entity into Items and hand the list to it.
 * Every list is formatted by PrepareParameters, which delegates to DAServer. The builders only
 * return text. Nothing touches the database until a caller passes that text to LoadSQL for result
 * sets or to ExecuteNonQuery for changes, and each of these opens its own SqlConnection from
 * ConnectionString. The upgrade code splits a script file into batches, runs them one after
 * another through ExecuteNonQuery, and reports progress through UpgradeDBProgressChanged.
 */
using GlobalLibrary;
using HelperLibrary;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using JalvoBex.BasicData;
using System.Security.AccessControl;
using System.Threading;
using System.Security.Permissions;
using System.Security.Authentication;
using System.Security.Principal;
using static GlobalLibrary.Global;


namespace JalvoBex
{
    /// <summary>
    /// The only instance state is ConnectionString and the progress event. The query builders use
    /// neither, so they produce the same text whatever connection the instance was built with, and
    /// they can be called without a reachable database.
    /// </summary>
    public class DALocal
    {
        #region Generate Sql Functions
        /// <summary>
        /// Wraps the key in a one-element list so it goes through the same formatting path as every
        /// other builder. A null key is still added as an Item, and PrepareParameters decides how a
        /// null value is written.
        /// </summary>
        public string DeleteVersionsQuery(int? versionSys)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("VersionSys", versionSys));

            return DeleteVersionsQuery(parameters);
        }

        /// <summary>
        /// Like the other list overloads in this region, this is the one place that names its
        /// procedure. Changing the procedure name here changes it for the typed and entity
        /// overloads too, because they all end up in this method.
        /// </summary>
        public string DeleteVersionsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteVersions {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Only VersionSys is read from the entity. None of its other fields reach the delete
        /// procedure.
        /// </summary>
        public string DeleteVersionsQuery(BDVersions item) { return DeleteVersionsQuery(item.VersionSys); }
        
        public string DeleteCustomColumnsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteCustomColumns {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// deletePermanent defaults to false here, but the entity overload below passes true. The
        /// two overloads therefore send different DeletePermanent values for the same column key.
        /// Both Items are always added, even when customColumnSys is null.
        /// </summary>
        public string DeleteCustomColumnsQuery(int? customColumnSys = null, bool deletePermanent = false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("CustomColumnSys", customColumnSys));
            parameters.Add(new Item("DeletePermanent", deletePermanent));

            return DeleteCustomColumnsQuery(parameters);
        }

        /// <summary>
        /// Always sends DeletePermanent as true, unlike a call to the typed overload with default
        /// arguments.
        /// </summary>
        public string DeleteCustomColumnsQuery(BDCustomColumns item) { return DeleteCustomColumnsQuery(item.CustomColumnSys, true); }
        
        public string DeleteDataTypeFormatsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteDataTypeFormats {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// One Item carrying the format key. It is sent even when the key is null.
        /// </summary>
        public string DeleteDataTypeFormatsQuery(int? dataTypeFormatSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("DataTypeFormatSys", dataTypeFormatSys));

            return DeleteDataTypeFormatsQuery(parameters);
        }

        /// <summary>
        /// Forwards only DataTypeFormatSys from the entity.
        /// </summary>
        public string DeleteDataTypeFormatsQuery(BDDataTypeFormats item) { return DeleteDataTypeFormatsQuery(item.DataTypeFormatSys); }
        
        public string DeleteGroupsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteGroups {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The group key is added even when null, so calling this with no arguments still produces
        /// one GroupSys Item.
        /// </summary>
        public string DeleteGroupsQuery(int? groupSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("GroupSys", groupSys));

            return DeleteGroupsQuery(parameters);
        }

        /// <summary>
        /// Only GroupSys is taken from the entity.
        /// </summary>
        public string DeleteGroupsQuery(BDGroup item) { return DeleteGroupsQuery(item.GroupSys); }
        
        public string DeleteLocationsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteLocations {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The key Item is named OrganizationLocationSys, although the procedure name refers to
        /// locations. Keep the two names as they are when editing.
        /// </summary>
        public string DeleteLocationsQuery(int? organizationLocationSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("OrganizationLocationSys", organizationLocationSys));

            return DeleteLocationsQuery(parameters);
        }

        /// <summary>
        /// Forwards the entity's OrganizationLocationSys as the single parameter.
        /// </summary>
        public string DeleteLocationsQuery(BDLocation item) { return DeleteLocationsQuery(item.OrganizationLocationSys); }
        
        public string DeleteAccessControlCredentialsQuery(ArrayList<Item> parameters)
        {
            // Calls dbo.DeleteAccessControlCredentials, which lacks the eb_ prefix that most
            // procedures in this class share. The name must be kept exactly as written.
            return $"EXEC dbo.DeleteAccessControlCredentials {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Sends a single AccessControlCredentialSys Item, null or not.
        /// </summary>
        public string DeleteAccessControlCredentialsQuery(int? accessControlCredentialSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("AccessControlCredentialSys", accessControlCredentialSys));

            return DeleteAccessControlCredentialsQuery(parameters);
        }

        /// <summary>
        /// Only the credential key leaves the entity.
        /// </summary>
        public string DeleteAccessControlCredentialsQuery(BDAccessControlCredential item) { return DeleteAccessControlCredentialsQuery(item.AccessControlCredentialSys); }
        
        public string DeleteRollCallDetailsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteRollCallDetails {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// All four Items are added on every call, including null ones, so the procedure always
        /// receives RollCallDetailSys, DeletePermanent, SyncRequired and RollCallHeaderSys. Either
        /// key may be left null, and DeletePermanent defaults to false.
        /// </summary>
        public string DeleteRollCallDetailsQuery(Guid? rollCallDetailSys = null, bool deletePermanent = false, bool? syncRequired = null, Guid? rollCallHeaderSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallDetailSys", rollCallDetailSys));
            parameters.Add(new Item("DeletePermanent", deletePermanent));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));

            return DeleteRollCallDetailsQuery(parameters);
        }

        /// <summary>
        /// Passes the detail key with DeletePermanent true. SyncRequired and RollCallHeaderSys fall
        /// back to their null defaults, so the entity's header key is not sent.
        /// </summary>
        public string DeleteRollCallDetailsQuery(BDRollCallDetails item) { return DeleteRollCallDetailsQuery(item.RollCallDetailSys, true); }
        
        public string DeleteRollCallFiltersQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteRollCallFilters {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Both keys are optional and both are always added, so a caller can pass only
        /// rollCallHeaderSys and leave the filter key null.
        /// </summary>
        public string DeleteRollCallFiltersQuery(Guid? rollCallFilterSys = null, Guid? rollCallHeaderSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallFilterSys", rollCallFilterSys));
            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));

            return DeleteRollCallFiltersQuery(parameters);
        }

        /// <summary>
        /// Forwards only RollCallFilterSys. RollCallHeaderSys is sent as null even though the
        /// entity belongs to a header.
        /// </summary>
        public string DeleteRollCallFiltersQuery(BDRollCallFilters item) { return DeleteRollCallFiltersQuery(item.RollCallFilterSys); }
        
        public string DeleteRollCallViewFiltersQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteRollCallViewFilters {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Same shape as the roll call filter delete: a filter key and its parent view key, both
        /// optional and both always sent.
        /// </summary>
        public string DeleteRollCallViewFiltersQuery(Guid? rollCallViewFilterSys = null, Guid? rollCallViewSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallViewFilterSys", rollCallViewFilterSys));
            parameters.Add(new Item("RollCallViewSys", rollCallViewSys));

            return DeleteRollCallViewFiltersQuery(parameters);
        }

        /// <summary>
        /// Only the view-filter key is forwarded. RollCallViewSys goes out as null.
        /// </summary>
        public string DeleteRollCallViewFiltersQuery(BDRollCallViewFilters item) { return DeleteRollCallViewFiltersQuery(item.RollCallViewFilterSys); }
        
        public string DeleteRollCallFilterTypesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteRollCallFilterTypes {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// A single optional key, always added as an Item.
        /// </summary>
        public string DeleteRollCallFilterTypesQuery(int? rollCallFilterTypeSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallFilterTypeSys", rollCallFilterTypeSys));

            return DeleteRollCallFilterTypesQuery(parameters);
        }

        public string DeleteRollCallHeadersQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteRollCallHeaders {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// DeletePermanent defaults to false and SyncRequired to null. The entity overload below
        /// sends DeletePermanent true.
        /// </summary>
        public string DeleteRollCallHeadersQuery(Guid? rollCallHeaderSys = null, bool deletePermanent = false, bool? syncRequired = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));
            parameters.Add(new Item("DeletePermanent", deletePermanent));
            parameters.Add(new Item("SyncRequired", syncRequired));

            return DeleteRollCallHeadersQuery(parameters);
        }

        /// <summary>
        /// Forwards the header key with DeletePermanent true and leaves SyncRequired null.
        /// </summary>
        public string DeleteRollCallHeadersQuery(BDRollCallHeaders item) { return DeleteRollCallHeadersQuery(item.RollCallHeaderSys, true); }

        public string DeleteRollCallViewsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteRollCallViews {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Same pattern as the header delete: a key, a permanence flag defaulting to false, and a
        /// nullable sync flag, all three always sent.
        /// </summary>
        public string DeleteRollCallViewsQuery(Guid? rollCallViewSys = null, bool deletePermanent = false, bool? syncRequired = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallViewSys", rollCallViewSys));
            parameters.Add(new Item("DeletePermanent", deletePermanent));
            parameters.Add(new Item("SyncRequired", syncRequired));

            return DeleteRollCallViewsQuery(parameters);
        }

        /// <summary>
        /// Sends the view key with DeletePermanent true.
        /// </summary>
        public string DeleteRollCallViewsQuery(BDRollCallViews item) { return DeleteRollCallViewsQuery(item.RollCallViewSys, true); }
        
        public string DeleteStatusesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteStatuses {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// statusSys may be null. DeletePermanent is a plain bool, so it is always sent as true or
        /// false, never null.
        /// </summary>
        public string DeleteStatusesQuery(int? statusSys = null, bool deletePermanent = false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("StatusSys", statusSys));
            parameters.Add(new Item("DeletePermanent", deletePermanent));

            return DeleteStatusesQuery(parameters);
        }

        /// <summary>
        /// Entity deletes of statuses always request DeletePermanent true.
        /// </summary>
        public string DeleteStatusesQuery(BDStatus item) { return DeleteStatusesQuery(item.StatusSys, true); }
        
        public string DeleteStatusTypesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteStatusTypes {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Mirrors the status delete for status types, with the same false default for
        /// DeletePermanent.
        /// </summary>
        public string DeleteStatusTypesQuery(int? statusTypeSys = null, bool deletePermanent = false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("StatusTypeSys", statusTypeSys));
            parameters.Add(new Item("DeletePermanent", deletePermanent));

            return DeleteStatusTypesQuery(parameters);
        }

        /// <summary>
        /// Forwards StatusTypeSys with DeletePermanent true.
        /// </summary>
        public string DeleteStatusTypesQuery(BDStatusTypes item) { return DeleteStatusTypesQuery(item.StatusTypeSys, true); }
        
        public string DeleteUsersStatusesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteUsersStatuses {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The users-statuses row is targeted by ContactSys alone.
        /// </summary>
        public string DeleteUsersStatusesQuery(int? contactSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("ContactSys", contactSys));

            return DeleteUsersStatusesQuery(parameters);
        }

        /// <summary>
        /// Only ContactSys is read from the entity.
        /// </summary>
        public string DeleteUsersStatusesQuery(BDUsersStatuses item) { return DeleteUsersStatusesQuery(item.ContactSys); }
        
        public string DeleteUserTypesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_DeleteUserTypes {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// One optional user type key, always sent.
        /// </summary>
        public string DeleteUserTypesQuery(int? userTypeSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("UserTypeSys", userTypeSys));

            return DeleteUserTypesQuery(parameters);
        }

        /// <summary>
        /// Only UserTypeSys is forwarded.
        /// </summary>
        public string DeleteUserTypesQuery(BDUserTypes item) { return DeleteUserTypesQuery(item.UserTypeSys); }

        /// <summary>
        /// Builds the EXEC text directly rather than through a list overload, so callers cannot add
        /// further Items. interfaceSys is non-nullable and always present. all is an int? and is
        /// sent even when null.
        /// </summary>
        public string GetVersionsCheckQuery(int interfaceSys, int? all = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("InterfaceSys", interfaceSys));
            parameters.Add(new Item("All", all));

            return $"EXEC dbo.eb_VersionCheck {PrepareParameters(parameters)}";
        }

        public string GetCustomColumnsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetCustomColumns {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// currentValue is a plain bool defaulting to true, so CurrentValue is sent as true unless
        /// the caller passes false. customColumnSys null is still sent as an Item.
        /// </summary>
        public string GetCustomColumnsQuery(int? customColumnSys = null, bool currentValue = true)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("CustomColumnSys", customColumnSys));
            parameters.Add(new Item("CurrentValue", currentValue));

            return GetCustomColumnsQuery(parameters);
        }

        public string GetDataTypeFormatsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetDataTypeFormats {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// One optional format key, sent even when null.
        /// </summary>
        public string GetDataTypeFormatsQuery(int? dataTypeFormatSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("DataTypeFormatSys", dataTypeFormatSys));

            return GetDataTypeFormatsQuery(parameters);
        }

        public string GetGroupsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetGroups {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Optional group key, always included as an Item.
        /// </summary>
        public string GetGroupsQuery(int? groupSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("GroupSys", groupSys));

            return GetGroupsQuery(parameters);
        }

        public string GetLocationsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetLocations {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The location key is named OrganizationLocationSys, as in the location delete and insert
        /// builders.
        /// </summary>
        public string GetLocationsQuery(int? organizationLocationSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("OrganizationLocationSys", organizationLocationSys));

            return GetLocationsQuery(parameters);
        }

        /// <summary>
        /// A fixed string with a trailing space and no parameters. Like the other fixed strings in
        /// this class, it does not go through PrepareParameters.
        /// </summary>
        public string GetAccessControlCredentialsQuery()
        {
            return "EXEC dbo.GetAccessControlCredentials ";
        }
        
        public string GetRollCallDetailsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetRollCallDetails {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// currentValue is bool? with a default of true, so omitting it sends true while passing
        /// null explicitly sends a null CurrentValue. All seven Items are always added.
        /// orderByColumns is handed on as an ordinary value, and how it is quoted is left to
        /// PrepareParameters.
        /// </summary>
        public string GetRollCallDetailsQuery(Guid? rollCallDetailSys = null, Guid? rollCallHeaderSys = null, int? contactSys = null, bool? currentValue = true, bool? syncRequired = null, string orderByColumns = null, bool? fetchUsersStatuses = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallDetailSys", rollCallDetailSys));
            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));
            parameters.Add(new Item("ContactSys", contactSys));
            parameters.Add(new Item("CurrentValue", currentValue));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("OrderByColumns", orderByColumns));
            parameters.Add(new Item("FetchUsersStatuses", fetchUsersStatuses));

            return GetRollCallDetailsQuery(parameters);
        }
        
        public string GetRollCallFiltersQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetRollCallFilters {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Four optional lookups: filter key, header key, filter type and entity key, each sent
        /// even when null.
        /// </summary>
        public string GetRollCallFiltersQuery(Guid? rollCallFilterSys = null, Guid? rollCallHeaderSys = null, int? rollCallFilterTypeSys = null, int? entitySys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallFilterSys", rollCallFilterSys));
            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));
            parameters.Add(new Item("RollCallFilterTypeSys", rollCallFilterTypeSys));
            parameters.Add(new Item("EntitySys", entitySys));

            return GetRollCallFiltersQuery(parameters);
        }

        public string GetRollCallViewFiltersQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetRollCallViewFilters {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Same four-value shape as the roll call filter lookup, with the view key in place of the
        /// header key.
        /// </summary>
        public string GetRollCallViewFiltersQuery(Guid? rollCallViewFilterSys = null, Guid? rollCallViewSys = null, int? rollCallFilterTypeSys = null, int? entitySys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallViewFilterSys", rollCallViewFilterSys));
            parameters.Add(new Item("RollCallViewSys", rollCallViewSys));
            parameters.Add(new Item("RollCallFilterTypeSys", rollCallFilterTypeSys));
            parameters.Add(new Item("EntitySys", entitySys));

            return GetRollCallViewFiltersQuery(parameters);
        }

        public string GetRollCallFilterTypesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetRollCallFilterTypes {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// One optional filter type key.
        /// </summary>
        public string GetRollCallFilterTypesQuery(int? rollCallFilterTypeSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallFilterTypeSys", rollCallFilterTypeSys));

            return GetRollCallFilterTypesQuery(parameters);
        }

        public string GetRollCallHeadersQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetRollCallHeaders {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// All thirteen arguments become Items even when null. currentValue defaults to true and
        /// the rest default to null. The parameter order matters beyond this method, because
        /// GetLastActiveRollCallHeadersQuery forwards to it by position.
        /// </summary>
        public string GetRollCallHeadersQuery(Guid? rollCallHeaderSys = null, int? organizationSys = null, int? rollCallNumber = null, bool? displayUsers = null, bool? displayGuests = null, bool? completed = null, bool? currentValue = true, int? createdByUserSys = null, int? updatedByUserSys = null, bool? filterSettingsChanged = null, bool? syncRequired = null, int? numOfRecords = null, string orderByColumns = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));
            parameters.Add(new Item("OrganizationSys", organizationSys));
            parameters.Add(new Item("RollCallNumber", rollCallNumber));
            parameters.Add(new Item("DisplayUsers", displayUsers));
            parameters.Add(new Item("DisplayGuests", displayGuests));
            parameters.Add(new Item("Completed", completed));
            parameters.Add(new Item("CurrentValue", currentValue));
            parameters.Add(new Item("CreatedByUserSys", createdByUserSys));
            parameters.Add(new Item("UpdatedByUserSys", updatedByUserSys));
            parameters.Add(new Item("FilterSettingsChanged", filterSettingsChanged));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("NumOfRecords", numOfRecords));
            parameters.Add(new Item("OrderByColumns", orderByColumns));


            return GetRollCallHeadersQuery(parameters);
        }

        /// <summary>
        /// Forwards by position, so its parameter list must stay in the same order as
        /// GetRollCallHeadersQuery. Only its defaults differ: with no arguments it sends Completed
        /// false, CurrentValue true, NumOfRecords 1 and OrderByColumns "DateCreated DESC".
        /// currentValue is a plain bool here, so a null CurrentValue cannot be sent through this
        /// method.
        /// </summary>
        public string GetLastActiveRollCallHeadersQuery(Guid? rollCallHeaderSys = null, int? organizationSys = null, int? rollCallNumber = null, bool? displayUsers = null, bool? displayGuests = null, bool? completed = false, bool currentValue = true, int? createdByUserSys = null, int? updatedByUserSys = null, bool? filterSettingsChanged = null, bool? syncRequired = null, int? numOfRecords = 1, string orderByColumns = "DateCreated DESC")
        {
            return GetRollCallHeadersQuery(rollCallHeaderSys, organizationSys, rollCallNumber, displayUsers, displayGuests, completed, currentValue, createdByUserSys, updatedByUserSys, filterSettingsChanged, syncRequired, numOfRecords, orderByColumns);
        }

        public string GetRollCallViewsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetRollCallViews {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Eight Items, always added. currentValue defaults to true and is nullable, and
        /// rollCallViewName is sent as a plain value.
        /// </summary>
        public string GetRollCallViewsQuery(Guid? rollCallViewSys = null, int? organizationSys = null, string rollCallViewName = null, bool? currentValue = true, int? createdByUserSys = null, int? updatedByUserSys = null, bool? syncRequired = null, string orderByColumns = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallViewSys", rollCallViewSys));
            parameters.Add(new Item("OrganizationSys", organizationSys));
            parameters.Add(new Item("RollCallViewName", rollCallViewName));
            parameters.Add(new Item("CurrentValue", currentValue));
            parameters.Add(new Item("CreatedByUserSys", createdByUserSys));
            parameters.Add(new Item("UpdatedByUserSys", updatedByUserSys));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("OrderByColumns", orderByColumns));


            return GetRollCallViewsQuery(parameters);
        }
        
        public string GetStatusesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetStatuses {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// currentValue is an int defaulting to 1 here, whereas the custom columns lookup uses a
        /// bool for an Item of the same name.
        /// </summary>
        public string GetStatusesQuery(int? statusSys = null, int currentValue = 1)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();
            
            parameters.Add(new Item("StatusSys", statusSys));
            parameters.Add(new Item("CurrentValue", currentValue));

            return GetStatusesQuery(parameters);
        }

        public string GetStatusTypesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetStatusTypes {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Same int-typed CurrentValue as the statuses lookup, defaulting to 1.
        /// </summary>
        public string GetStatusTypesQuery(int? statusTypeSys = null, int currentValue = 1)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();
            
            parameters.Add(new Item("StatusTypeSys", statusTypeSys));
            parameters.Add(new Item("CurrentValue", currentValue));

            return GetStatusTypesQuery(parameters);
        }
        
        public string GetUsersStatusesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetUsersStatuses {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Unlike most builders, this one leaves some Items out entirely instead of adding them
        /// with null. ContactName and Ext are added only when not blank, and each list only when it
        /// has at least one element. Every other argument is always added, null or not. Example:
        /// contactName "  " and an empty statusSysList produce no ContactName and no StatusSysList
        /// Item, while a null userName still produces a UserName Item.
        /// </summary>
        public string GetUsersStatusesQuery(int? contactSys = null, string contactName = null, string ext = null, List<int> locationSysList = null, List<int> statusSysList = null, List<int> statusTypeSysList = null, int? accountSys = null, string userName = null, int? userSys = null, int? rollCallStatus = null, bool? groupChanged = null, bool? syncRequired = null, string userID = null, List<int> userTypeSysList = null, string orderByColumns = null, Guid? rollCallHeaderSys = null, int? userTypeBitLegend = null, List<int> organizationLocationSysList = null, string userPin = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("ContactSys", contactSys));

            // IsNullOrWhiteSpace treats null, "" and all-space text alike, so none of them adds a
            // ContactName Item.
            if (!string.IsNullOrWhiteSpace(contactName))
            {
                parameters.Add(new Item("ContactName", contactName));
            }

            if (!string.IsNullOrWhiteSpace(ext))
            {
                parameters.Add(new Item("Ext", ext));
            }

            if (locationSysList != null && locationSysList.Count > 0)
            {
                // The list is flattened through the ToString(",") helper into a single Item value,
                // so the procedure gets one value per list, not one Item per element.
                // StatusSysList, StatusTypeSysList, UserTypeSysList and
                // OrganizationLocationSysList follow the same rule.
                parameters.Add(new Item("LocationSysList", locationSysList.ToString(",")));
            }

            if (statusSysList != null && statusSysList.Count > 0)
            {
                parameters.Add(new Item("StatusSysList", statusSysList.ToString(",")));
            }

            if (statusTypeSysList != null && statusTypeSysList.Count > 0)
            {
                parameters.Add(new Item("StatusTypeSysList", statusTypeSysList.ToString(",")));
            }

            parameters.Add(new Item("AccountSys", accountSys));
            parameters.Add(new Item("UserName", userName));
            parameters.Add(new Item("UserSys", userSys));
            parameters.Add(new Item("RollCallStatus", rollCallStatus));
            parameters.Add(new Item("GroupChanged", groupChanged));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("UserID", userID));

            if (userTypeSysList != null && userTypeSysList.Count > 0)
            {
                parameters.Add(new Item("UserTypeSysList", userTypeSysList.ToString(",")));
            }

            parameters.Add(new Item("OrderByColumns", orderByColumns));
            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));
            parameters.Add(new Item("UserTypeBitLegend", userTypeBitLegend));

            if (organizationLocationSysList != null && organizationLocationSysList.Count > 0)
            {
                parameters.Add(new Item("OrganizationLocationSysList", organizationLocationSysList.ToString(",")));
            }

            // The Item is named UserPIN, the same spelling both InsertUpdateUsersStatusesQuery
            // overloads use, although the C# argument is userPin.
            parameters.Add(new Item("UserPIN", userPin));

            return GetUsersStatusesQuery(parameters);
        }

        public string GetUserTypesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetUserTypes {PrepareParameters(parameters)}";
        }

        public string GetUserTypesQuery(int? userTypeSys = null, bool? healthCare = null, bool? showVisitors = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("UserTypeSys", userTypeSys));
            parameters.Add(new Item("HealthCare", healthCare));
            parameters.Add(new Item("ShowVisitors", showVisitors));

            return GetUserTypesQuery(parameters);
        }

        public string InsertUpdateVersionsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateVersions {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Passes eighteen entity fields by position, so their order must match the typed
        /// overload's parameter list exactly. The built text includes the FTPPassword value. The
        /// run methods write only the HideQueryPassword form of a query to Trace.
        /// </summary>
        public string InsertUpdateVersionsQuery(BDVersions item)
        {
            return InsertUpdateVersionsQuery(item.VersionSys, item.VersionString, item.VersionMajor, item.VersionMinor, item.VersionRevision, item.FTPUserName, item.FTPPassword, item.FTPSite, item.FTPPort, item.FTPDirectory, item.FTPUpdateFileName, item.RequiredVersionMajor, item.RequiredVersionMinor, item.RequiredVersionRevision, item.InterfaceSys, item.UseFtp, item.UseHttp, item.HttpURL);
        }

        /// <summary>
        /// Every argument is required. Only the string values can be null, and the int and bool
        /// values are always sent, so versionSys is present even when it is zero.
        /// </summary>
        public string InsertUpdateVersionsQuery(int versionSys, string versionString, int versionMajor, int versionMinor, int versionRevision, string ftpUserName, string ftpPassword, string ftpSite, int ftpPort, string ftpDirectory, string ftpUpdateFileName, int requiredVersionMajor, int requiredVersionMinor, int requiredVersionRevision, int interfaceSys, bool useFtp, bool useHttp, string httpUrl)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("VersionSys", versionSys));
            parameters.Add(new Item("VersionString", versionString));
            parameters.Add(new Item("VersionMajor", versionMajor));
            parameters.Add(new Item("VersionMinor", versionMinor));
            parameters.Add(new Item("VersionRevision", versionRevision));
            parameters.Add(new Item("FTPUserName", ftpUserName));
            parameters.Add(new Item("FTPPassword", ftpPassword));
            parameters.Add(new Item("FTPSite", ftpSite));
            parameters.Add(new Item("FTPPort", ftpPort));
            parameters.Add(new Item("FTPDirectory", ftpDirectory));
            parameters.Add(new Item("FTPUpdateFileName", ftpUpdateFileName));
            parameters.Add(new Item("RequiredVersionMajor", requiredVersionMajor));
            parameters.Add(new Item("RequiredVersionMinor", requiredVersionMinor));
            parameters.Add(new Item("RequiredVersionRevision", requiredVersionRevision));
            parameters.Add(new Item("InterfaceSys", interfaceSys));
            parameters.Add(new Item("UseFtp", useFtp));
            parameters.Add(new Item("UseHttp", useHttp));
            parameters.Add(new Item("HttpURL", httpUrl));

            return InsertUpdateVersionsQuery(parameters);
        }

        public string InsertUpdateCustomColumnsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateCustomColumns {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The twelve required arguments come first in the signature, but the Items are added in a
        /// different order, with Description third and PhoneNumberFormatSys last. All twenty-five
        /// Items are added on every call, and optional ones go out as null when omitted.
        /// </summary>
        public string InsertUpdateCustomColumnsQuery(string columnName, bool currentValue, int settingValueTypeSys, int columnCategorySys, bool required, int organizationSys, bool isSystem, bool isVisible, bool uniqueValue, bool isVirtual, bool autoAccountForTimezone, int userTypeBitLegend, int? customColumnSys = null, string description = null, int? dataTypeFormatSys = null, string mappedColumnName = null, string mappedTableName = null, int? length = null, string defaultValue = null, string defaultText = null, bool? allowSelectMultiple = null, bool? allowMultiline = null, int? position = null, bool? showOptionAsButton = null, int? phoneNumberFormatSys=null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("CustomColumnSys", customColumnSys));
            parameters.Add(new Item("ColumnName", columnName));
            parameters.Add(new Item("Description", description));
            parameters.Add(new Item("CurrentValue", currentValue));
            parameters.Add(new Item("SettingValueTypeSys", settingValueTypeSys));
            parameters.Add(new Item("ColumnCategorySys", columnCategorySys));
            parameters.Add(new Item("DataTypeFormatSys", dataTypeFormatSys));
            parameters.Add(new Item("Required", required));
            parameters.Add(new Item("OrganizationSys", organizationSys));
            parameters.Add(new Item("IsSystem", isSystem));
            parameters.Add(new Item("MappedColumnName", mappedColumnName));
            parameters.Add(new Item("MappedTableName", mappedTableName));
            parameters.Add(new Item("IsVisible", isVisible));
            parameters.Add(new Item("Length", length));
            parameters.Add(new Item("DefaultValue", defaultValue));
            parameters.Add(new Item("DefaultText", defaultText));
            parameters.Add(new Item("UniqueValue", uniqueValue));
            parameters.Add(new Item("AllowSelectMultiple", allowSelectMultiple));
            parameters.Add(new Item("AllowMultiline", allowMultiline));
            parameters.Add(new Item("IsVirtual", isVirtual));
            parameters.Add(new Item("Position", position));
            parameters.Add(new Item("AutoAccountForTimezone", autoAccountForTimezone));
            parameters.Add(new Item("UserTypeBitLegend", userTypeBitLegend));
            parameters.Add(new Item("ShowOptionAsButton", showOptionAsButton));
            parameters.Add(new Item("PhoneNumberFormatSys", phoneNumberFormatSys));

            return InsertUpdateCustomColumnsQuery(parameters);
        }

        /// <summary>
        /// Builds its own list instead of forwarding to the typed overload. Item names come from
        /// nameof, so renaming a BDCustomColumns property renames the Item as well. Those names
        /// must stay in step with the literal names in the typed overload above.
        /// </summary>
        public string InsertUpdateCustomColumnsQuery(BDCustomColumns item)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item(nameof(item.CustomColumnSys), item.CustomColumnSys));
            parameters.Add(new Item(nameof(item.ColumnName), item.ColumnName));
            parameters.Add(new Item(nameof(item.Description), item.Description));
            parameters.Add(new Item(nameof(item.CurrentValue), item.CurrentValue));
            parameters.Add(new Item(nameof(item.SettingValueTypeSys), item.SettingValueTypeSys));
            parameters.Add(new Item(nameof(item.ColumnCategorySys), item.ColumnCategorySys));
            parameters.Add(new Item(nameof(item.DataTypeFormatSys), item.DataTypeFormatSys));
            parameters.Add(new Item(nameof(item.Required), item.Required));
            parameters.Add(new Item(nameof(item.OrganizationSys), item.OrganizationSys));
            parameters.Add(new Item(nameof(item.IsSystem), item.IsSystem));
            parameters.Add(new Item(nameof(item.MappedColumnName), item.MappedColumnName));
            parameters.Add(new Item(nameof(item.MappedTableName), item.MappedTableName));
            parameters.Add(new Item(nameof(item.IsVisible), item.IsVisible));
            parameters.Add(new Item(nameof(item.Length), item.Length));
            parameters.Add(new Item(nameof(item.DefaultValue), item.DefaultValue));
            parameters.Add(new Item(nameof(item.DefaultText), item.DefaultText));
            parameters.Add(new Item(nameof(item.UniqueValue), item.UniqueValue));
            parameters.Add(new Item(nameof(item.AllowSelectMultiple), item.AllowSelectMultiple));
            parameters.Add(new Item(nameof(item.AllowMultiline), item.AllowMultiline));
            parameters.Add(new Item(nameof(item.IsVirtual), item.IsVirtual));
            parameters.Add(new Item(nameof(item.Position), item.Position));
            parameters.Add(new Item(nameof(item.AutoAccountForTimezone), item.AutoAccountForTimezone));
            parameters.Add(new Item(nameof(item.UserTypeBitLegend), item.UserTypeBitLegend));
            parameters.Add(new Item(nameof(item.ShowOptionAsButton), item.ShowOptionAsButton));
            parameters.Add(new Item(nameof(item.PhoneNumberFormatSys), item.PhoneNumberFormatSys));

            return InsertUpdateCustomColumnsQuery(parameters);
        }
        
        public string InsertUpdateDataTypeFormatsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateDataTypeFormats {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The name, the format and the setting type are required. The optional key is added first
        /// and sent as null when absent.
        /// </summary>
        public string InsertUpdateDataTypeFormatsQuery(string dataTypeFormatName, string format, int settingValueTypeSys, int? dataTypeFormatSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("DataTypeFormatSys", dataTypeFormatSys));
            parameters.Add(new Item("DataTypeFormatName", dataTypeFormatName));
            parameters.Add(new Item("Format", format));
            parameters.Add(new Item("SettingValueTypeSys", settingValueTypeSys));

            return InsertUpdateDataTypeFormatsQuery(parameters);
        }

        /// <summary>
        /// Forwards four entity fields, with the key last to match the typed overload's optional
        /// parameter.
        /// </summary>
        public string InsertUpdateDataTypeFormatsQuery(BDDataTypeFormats item) { return InsertUpdateDataTypeFormatsQuery(item.DataTypeFormatName, item.Format, item.SettingValueTypeSys, item.DataTypeFormatSys); }
        
        public string InsertUpdateGroupsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateGroups {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// All three arguments are optional and are always sent, so a call with no arguments
        /// produces three null Items.
        /// </summary>
        public string InsertUpdateGroupsQuery(int? groupSys = null, string name = null, int? locationSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("GroupSys", groupSys));
            parameters.Add(new Item("Name", name));
            parameters.Add(new Item("LocationSys", locationSys));

            return InsertUpdateGroupsQuery(parameters);
        }

        /// <summary>
        /// Passes GroupSys, Name and LocationSys by position.
        /// </summary>
        public string InsertUpdateGroupsQuery(BDGroup item) { return InsertUpdateGroupsQuery(item.GroupSys, item.Name, item.LocationSys); }
        
        public string InsertUpdateLocationsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateLocations {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// locationName is required and the key is optional. The key Item is added first, before
        /// the name.
        /// </summary>
        public string InsertUpdateLocationsQuery(string locationName, int? organizationLocationSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("OrganizationLocationSys", organizationLocationSys));
            parameters.Add(new Item("LocationName", locationName));

            return InsertUpdateLocationsQuery(parameters);
        }

        /// <summary>
        /// Forwards the name first and the key second, matching the typed overload's parameter
        /// order rather than the Item order.
        /// </summary>
        public string InsertUpdateLocationsQuery(BDLocation item) {return InsertUpdateLocationsQuery(item.LocationName, item.OrganizationLocationSys); }
        
        public string InsertUpdateAccessControlCredentialsQuery(ArrayList<Item> parameters)
        {
            // The procedure name lacks the eb_ prefix, matching its delete counterpart.
            return $"EXEC dbo.InsertUpdateAccessControlCredentials {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The three identifiers are strings that may be null. contactSys and currentValue are
        /// plain values and are always sent. The credential key is optional and goes first in the
        /// Item list.
        /// </summary>
        public string InsertUpdateAccessControlCredentialsQuery(string accessControlCredentialID, string accessControlCredentialNumber, string accessControlUserID, int contactSys, bool currentValue, int? accessControlCredentialSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("AccessControlCredentialSys", accessControlCredentialSys));
            parameters.Add(new Item("AccessControlCredentialID", accessControlCredentialID));
            parameters.Add(new Item("AccessControlCredentialNumber", accessControlCredentialNumber));
            parameters.Add(new Item("AccessControlUserID", accessControlUserID));
            parameters.Add(new Item("ContactSys", contactSys));
            parameters.Add(new Item("CurrentValue", currentValue));

            return InsertUpdateAccessControlCredentialsQuery(parameters);
        }

        public string InsertUpdateAccessControlCredentialsQuery(BDAccessControlCredential item)
        {
            // Forwards six entity fields by position, with the key last.
            return InsertUpdateAccessControlCredentialsQuery(item.AccessControlCredentialID, item.AccessControlCredentialNumber, item.AccessControlUserID, item.ContactSys, item.CurrentValue, item.AccessControlCredentialSys);
        }
        
        public string InsertUpdateRollCallDetailsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateRollCallDetails {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// print defaults to true and updateUserRollCallStatus to false. Both are plain bools, so
        /// they are always sent as true or false. The header key, contact, display order and both
        /// dates are required. The detail key, value, timestamp and sync flag may be null.
        /// </summary>
        public string InsertUpdateRollCallDetailsQuery(Guid rollCallHeaderSys, int contactSys, bool currentValue, int displayOrder, DateTime dateCreated, DateTime dateUpdated, Guid? rollCallDetailSys = null, bool? rollCallValue = null, DateTime? timestamp = null, bool? syncRequired = null, bool updateUserRollCallStatus = false, bool print = true)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallDetailSys", rollCallDetailSys));
            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));
            parameters.Add(new Item("ContactSys", contactSys));
            parameters.Add(new Item("RollCallValue", rollCallValue));
            parameters.Add(new Item("CurrentValue", currentValue));
            parameters.Add(new Item("Timestamp", timestamp));
            parameters.Add(new Item("DisplayOrder", displayOrder));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("DateCreated", dateCreated));
            parameters.Add(new Item("DateUpdated", dateUpdated));
            parameters.Add(new Item("UpdateUserRollCallStatus", updateUserRollCallStatus));
            parameters.Add(new Item("Print", print));

            return InsertUpdateRollCallDetailsQuery(parameters);
        }

        /// <summary>
        /// Shortcut for the overload below with updateUserRollCallStatus false.
        /// </summary>
        public string InsertUpdateRollCallDetailsQuery(BDRollCallDetails item)
        {
            return InsertUpdateRollCallDetailsQuery(item, false);
        }

        /// <summary>
        /// Forwards ten entity fields by position and then the two flags. Print is always false on
        /// this path, whereas a direct call to the typed overload sends true by default.
        /// </summary>
        public string InsertUpdateRollCallDetailsQuery(BDRollCallDetails item, bool updateUserRollCallStatus)
        { 
            return InsertUpdateRollCallDetailsQuery(item.RollCallHeaderSys, item.ContactSys, item.CurrentValue, item.DisplayOrder, item.DateCreated, item.DateUpdated, item.RollCallDetailSys, item.RollCallValue, item.Timestamp, item.SyncRequired, updateUserRollCallStatus, false);
        }
        
        public string InsertUpdateRollCallFiltersQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateRollCallFilters {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The enum's underlying integer is sent as RollCallFilterTypeSys, so renumbering
        /// RollCallFilterTypes changes the values this builder writes.
        /// </summary>
        public string InsertUpdateRollCallFiltersQuery(Guid rollCallHeaderSys, RollCallFilterTypes rollCallFilterType, int entitySys, Guid? rollCallFilterSys = null)
        {
            return InsertUpdateRollCallFiltersQuery(rollCallHeaderSys, (int)rollCallFilterType, entitySys, rollCallFilterSys);
        }

        /// <summary>
        /// Header key, filter type and entity key are required. The filter key is optional and
        /// added first.
        /// </summary>
        public string InsertUpdateRollCallFiltersQuery(Guid rollCallHeaderSys, int rollCallFilterTypeSys, int entitySys, Guid? rollCallFilterSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallFilterSys", rollCallFilterSys));
            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));
            parameters.Add(new Item("RollCallFilterTypeSys", rollCallFilterTypeSys));
            parameters.Add(new Item("EntitySys", entitySys));

            return InsertUpdateRollCallFiltersQuery(parameters);
        }

        public string InsertUpdateRollCallViewFiltersQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateRollCallViewFilters {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Same enum-to-int cast as the roll call filter builder, sent under the
        /// RollCallFilterTypeSys name.
        /// </summary>
        public string InsertUpdateRollCallViewFiltersQuery(Guid rollCallViewSys, RollCallFilterTypes rollCallFilterType, int entitySys, Guid? rollCallViewFilterSys = null)
        {
            return InsertUpdateRollCallViewFiltersQuery(rollCallViewSys, (int)rollCallFilterType, entitySys, rollCallViewFilterSys);
        }

        /// <summary>
        /// View key, filter type and entity key are required, and the view-filter key is optional.
        /// </summary>
        public string InsertUpdateRollCallViewFiltersQuery(Guid rollCallViewSys, int rollCallFilterTypeSys, int entitySys, Guid? rollCallViewFilterSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallViewFilterSys", rollCallViewFilterSys));
            parameters.Add(new Item("RollCallViewSys", rollCallViewSys));
            parameters.Add(new Item("RollCallFilterTypeSys", rollCallFilterTypeSys));
            parameters.Add(new Item("EntitySys", entitySys));

            return InsertUpdateRollCallViewFiltersQuery(parameters);
        }

        public string InsertUpdateRollCallFilterTypesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateRollCallFilterTypes {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The type and display names are required, and the key is optional.
        /// </summary>
        public string InsertUpdateRollCallFilterTypesQuery(string typeName, string displayName, int? rollCallFilterTypeSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallFilterTypeSys", rollCallFilterTypeSys));
            parameters.Add(new Item("TypeName", typeName));
            parameters.Add(new Item("DisplayName", displayName));

            return InsertUpdateRollCallFilterTypesQuery(parameters);
        }
        
        public string InsertUpdateRollCallHeadersQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateRollCallHeaders {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// print defaults to true. The Items do not follow the parameter order: StartDate and
        /// EndDate come before Completed, although they are optional arguments. All twenty-one
        /// Items are added on every call.
        /// </summary>
        public string InsertUpdateRollCallHeadersQuery(int organizationSys, int rollCallNumber, bool displayUsers, bool displayGuests, string sortOrder, bool completed, bool currentValue, DateTime dateCreated, int createdByUserSys, DateTime dateUpdated, int updatedByUserSys, bool filterSettingsChanged, Guid? rollCallHeaderSys = null, DateTime? startDate = null,DateTime? endDate=null, bool? syncRequired = null, DateTime? syncedDate = null, bool print = true, string deviceName = null, Guid? rollCallViewSys = null, int? changeToGroupSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));
            parameters.Add(new Item("OrganizationSys", organizationSys));
            parameters.Add(new Item("RollCallNumber", rollCallNumber));
            parameters.Add(new Item("DisplayUsers", displayUsers));
            parameters.Add(new Item("DisplayGuests", displayGuests));
            parameters.Add(new Item("SortOrder", sortOrder));
            parameters.Add(new Item("StartDate", startDate));
            parameters.Add(new Item("EndDate", endDate));
            parameters.Add(new Item("Completed", completed));
            parameters.Add(new Item("CurrentValue", currentValue));
            parameters.Add(new Item("DateCreated", dateCreated));
            parameters.Add(new Item("CreatedByUserSys", createdByUserSys));
            parameters.Add(new Item("DateUpdated", dateUpdated));
            parameters.Add(new Item("UpdatedByUserSys", updatedByUserSys));
            parameters.Add(new Item("FilterSettingsChanged", filterSettingsChanged));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("SyncedDate", syncedDate));
            parameters.Add(new Item("Print", print));
            parameters.Add(new Item("DeviceName", deviceName));
            parameters.Add(new Item("RollCallViewSys", rollCallViewSys));
            parameters.Add(new Item("ChangeToGroupSys", changeToGroupSys));

            return InsertUpdateRollCallHeadersQuery(parameters);
        }

        public string InsertUpdateRollCallHeadersQuery(BDRollCallHeaders item)
        {
            // The entity's FilterSettingsChanged is nullable and becomes false through
            // GetValueOrDefault, because the target parameter is a plain bool. print: false is a
            // named argument in its own positional slot, which C# accepts only while it stays in
            // that position. Moving it would break the positional arguments that follow.
            return InsertUpdateRollCallHeadersQuery(item.OrganizationSys, item.RollCallNumber, item.DisplayUsers, item.DisplayGuests, item.SortOrder, item.Completed, item.CurrentValue, item.DateCreated, item.CreatedByUserSys, item.DateUpdated, item.UpdatedByUserSys, item.FilterSettingsChanged.GetValueOrDefault(), item.RollCallHeaderSys, item.StartDate, item.EndDate, item.SyncRequired, item.SyncedDate, print: false, item.DeviceName, item.RollCallViewSys, item.ChangeToGroupSys); 
        }

        public string InsertUpdateRollCallViewsQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateRollCallViews {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Defaults worth knowing: maxNumOfColumns 1, allowChangeGroupSys false, currentValue true,
        /// print true and sortOrder false. Here sortOrder is a bool, unlike the string SortOrder
        /// used for headers.
        /// </summary>
        public string InsertUpdateRollCallViewsQuery(int organizationSys, string rollCallViewName, DateTime dateCreated, int createdByUserSys, DateTime dateUpdated, int updatedByUserSys, Guid? rollCallViewSys = null, int? fontSize = null, string fontColor = null, int? filterGroupSys = null, int maxNumOfColumns = 1, bool allowChangeGroupSys = false, bool currentValue = true, bool? syncRequired = null, DateTime? syncedDate = null, int? userTypeBitLegend = null, bool print = true, bool sortOrder=false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallViewSys", rollCallViewSys));
            parameters.Add(new Item("OrganizationSys", organizationSys));
            parameters.Add(new Item("RollCallViewName", rollCallViewName));
            parameters.Add(new Item("FontSize", fontSize));
            parameters.Add(new Item("FontColor", fontColor));
            parameters.Add(new Item("FilterGroupSys", filterGroupSys));
            parameters.Add(new Item("MaxNumOfColumns", maxNumOfColumns));
            parameters.Add(new Item("AllowChangeGroupSys", allowChangeGroupSys));
            parameters.Add(new Item("CurrentValue", currentValue));
            parameters.Add(new Item("DateCreated", dateCreated));
            parameters.Add(new Item("CreatedByUserSys", createdByUserSys));
            parameters.Add(new Item("DateUpdated", dateUpdated));
            parameters.Add(new Item("UpdatedByUserSys", updatedByUserSys));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("SyncedDate", syncedDate));
            parameters.Add(new Item("UserTypeBitLegend", userTypeBitLegend));
            parameters.Add(new Item("Print", print));
            parameters.Add(new Item("SortOrder", sortOrder));

            return InsertUpdateRollCallViewsQuery(parameters);
        }

        public string InsertUpdateRollCallViewsQuery(BDRollCallViews item)
        {
            // As with headers, print: false sits in its positional slot, followed by the entity's
            // SortOrder passed by position. Entity saves of views therefore always send Print
            // false.
            return InsertUpdateRollCallViewsQuery(item.OrganizationSys, item.RollCallViewName, item.DateCreated, item.CreatedByUserSys, item.DateUpdated, item.UpdatedByUserSys, item.RollCallViewSys, item.FontSize, item.FontColor, item.FilterGroupSys, item.MaxNumOfColumns, item.AllowChangeGroupSys, item.CurrentValue, item.SyncRequired, item.SyncedDate, item.UserTypeBitLegend, print: false, item.SortOrder);
        }
        
        public string InsertUpdateStatusesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateStatuses {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// status is the only required argument. Paid, CurrentValue, ColumnLocked, RequireComment
        /// and RequireReturnTime are int? flags, while DefaultReturnTime, Counter and
        /// ClearFieldsAfterFirstSelect are bool?. All twenty-seven Items are always added.
        /// </summary>
        public string InsertUpdateStatusesQuery(string status, int? statusSys = null, string statusPictureLocation = null, int? sequence = null, int? organizationSys = null, int? statusTypeSys = null, int? paid = null, int? currentValue = null, int? colorSys = null, int? columnLocked = null, bool? defaultReturnTime = null, int? defaultReturnTimeDuration = null, bool? defaultReturnTimeCustomizable = null, bool? counter = null, bool? counterCustomizable = null, int? counterColorSys = null, int? requireComment = null, DateTime? dateUpdated = null, int? requireReturnTime = null, int? sortOrder = null, DateTime? dateDeleted = null, int? deletedByUserSys = null, int? locationSys = null, string statusAlias = null, bool? clearFieldsAfterFirstSelect = null, string colorCode = null, string counterColorCode = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("StatusSys", statusSys));
            parameters.Add(new Item("Status", status));
            parameters.Add(new Item("StatusPictureLocation", statusPictureLocation));
            parameters.Add(new Item("Sequence", sequence));
            parameters.Add(new Item("OrganizationSys", organizationSys));
            parameters.Add(new Item("StatusTypeSys", statusTypeSys));
            parameters.Add(new Item("Paid", paid));
            parameters.Add(new Item("CurrentValue", currentValue));
            parameters.Add(new Item("ColorSys", colorSys));
            parameters.Add(new Item("ColumnLocked", columnLocked));
            parameters.Add(new Item("DefaultReturnTime", defaultReturnTime));
            parameters.Add(new Item("DefaultReturnTimeDuration", defaultReturnTimeDuration));
            parameters.Add(new Item("DefaultReturnTimeCustomizable", defaultReturnTimeCustomizable));
            parameters.Add(new Item("Counter", counter));
            parameters.Add(new Item("CounterCustomizable", counterCustomizable));
            parameters.Add(new Item("CounterColorSys", counterColorSys));
            parameters.Add(new Item("RequireComment", requireComment));
            parameters.Add(new Item("DateUpdated", dateUpdated));
            parameters.Add(new Item("RequireReturnTime", requireReturnTime));
            parameters.Add(new Item("SortOrder", sortOrder));
            parameters.Add(new Item("DateDeleted", dateDeleted));
            parameters.Add(new Item("DeletedByUserSys", deletedByUserSys));
            parameters.Add(new Item("LocationSys", locationSys));
            parameters.Add(new Item("StatusAlias", statusAlias));
            parameters.Add(new Item("ClearFieldsAfterFirstSelect", clearFieldsAfterFirstSelect));
            parameters.Add(new Item("ColorCode", colorCode));
            parameters.Add(new Item("CounterColorCode", counterColorCode));

            return InsertUpdateStatusesQuery(parameters);
        }

        public string InsertUpdateStatusesQuery(BDStatus item)
        { 
            // Five boolean entity flags are turned into 1 for true and 0 for false to fit the int?
            // parameters. They are therefore never null on this path, unlike the other optional
            // values, which pass through unchanged.
            return InsertUpdateStatusesQuery(item.Status, item.StatusSys, item.StatusPictureLocation, item.Sequence, item.OrganizationSys, item.StatusTypeSys, (item.Paid ? 1 : 0), (item.CurrentValue ? 1 : 0), item.ColorSys, (item.ColumnLocked ? 1 : 0), item.DefaultReturnTime, item.DefaultReturnTimeDuration, item.DefaultReturnTimeCustomizable, item.Counter, item.CounterCustomizable, item.CounterColorSys, (item.RequireComment ? 1 : 0), item.DateUpdated, (item.RequireReturnTime ? 1 : 0), item.SortOrder, item.DateDeleted, item.DeletedByUserSys, item.LocationSys, item.StatusAlias, item.ClearFieldsAfterFirstSelect, item.ColorCode, item.CounterColorCode);
        }
        
        public string InsertUpdateStatusTypesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateStatusTypes {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The name is required. Key, organization, sequence and CurrentValue are optional, and
        /// each is sent even when null.
        /// </summary>
        public string InsertUpdateStatusTypesQuery(string statusTypeName, int? statusTypeSys = null, int? organizationSys = null, int? sequence = null, bool? currentValue = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("StatusTypeSys", statusTypeSys));
            parameters.Add(new Item("StatusTypeName", statusTypeName));
            parameters.Add(new Item("OrganizationSys", organizationSys));
            parameters.Add(new Item("Sequence", sequence));
            parameters.Add(new Item("CurrentValue", currentValue));

            return InsertUpdateStatusTypesQuery(parameters);
        }

        public string InsertUpdateStatusTypesQuery(BDStatusTypes item)
        { 
            // Forwards five entity fields by position, with the name first.
            return InsertUpdateStatusTypesQuery(item.StatusTypeName, item.StatusTypeSys, item.OrganizationSys, item.Sequence, item.CurrentValue);
        }

        public string InsertUpdateUsersStatusesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateUsersStatuses {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Only groupChanged, syncRequired and userTypeSys are required, and all three are plain
        /// values. Every other argument defaults to null and is still added as an Item.
        /// groupSysList and previousGroupSysList are taken as already-formatted strings, not lists.
        /// </summary>
        public string InsertUpdateUsersStatusesQuery(bool groupChanged, bool syncRequired, int userTypeSys, int? contactSys = null, string firstName = null, string lastName = null, string ext = null, string originalComment = null, string staticComment = null, string status = null, int? statusSys = null, int? statusTypeSys = null, int? organizationSys = null, string emailAddress = null, DateTime? dateReturning = null, string timeReturning = null, string comment = null, DateTime? dateUpdated = null, int? locationSys = null, string locationName = null, int? accountSys = null, string userName = null, string colorCode = null, int? userSys = null, string groupSysList = null, string groupList = null, string cell = null, string pager = null, string phone = null, string fax = null, string contactPictureLocation = null, string position = null, string homeAddress = null, string homeCity = null, string homeState = null, string homeZip = null, string homeFax = null, string homeEmail = null, string homePhone = null, int? showHomeInfo = null, int? rollCallStatus = null, DateTime? rollCallTimestamp = null, string previousGroupSysList = null, string userID = null, DateTime? groupChangedTimestamp = null, bool? columnLocked = null, string userPin = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("ContactSys", contactSys));
            parameters.Add(new Item("FirstName", firstName));
            parameters.Add(new Item("LastName", lastName));
            parameters.Add(new Item("Ext", ext));
            parameters.Add(new Item("OriginalComment", originalComment));
            parameters.Add(new Item("StaticComment", staticComment));
            parameters.Add(new Item("Status", status));
            parameters.Add(new Item("StatusSys", statusSys));
            parameters.Add(new Item("StatusTypeSys", statusTypeSys));
            parameters.Add(new Item("OrganizationSys", organizationSys));
            parameters.Add(new Item("EmailAddress", emailAddress));
            parameters.Add(new Item("DateReturning", dateReturning));
            parameters.Add(new Item("TimeReturning", timeReturning));
            parameters.Add(new Item("Comment", comment));
            parameters.Add(new Item("DateUpdated", dateUpdated));
            parameters.Add(new Item("LocationSys", locationSys));
            parameters.Add(new Item("LocationName", locationName));
            parameters.Add(new Item("AccountSys", accountSys));
            parameters.Add(new Item("UserName", userName));
            parameters.Add(new Item("ColorCode", colorCode));
            parameters.Add(new Item("UserSys", userSys));
            parameters.Add(new Item("GroupSysList", groupSysList));
            parameters.Add(new Item("GroupList", groupList));
            parameters.Add(new Item("Cell", cell));
            parameters.Add(new Item("Pager", pager));
            parameters.Add(new Item("Phone", phone));
            parameters.Add(new Item("Fax", fax));
            parameters.Add(new Item("ContactPictureLocation", contactPictureLocation));
            parameters.Add(new Item("Position", position));
            parameters.Add(new Item("HomeAddress", homeAddress));
            parameters.Add(new Item("HomeCity", homeCity));
            parameters.Add(new Item("HomeState", homeState));
            parameters.Add(new Item("HomeZip", homeZip));
            parameters.Add(new Item("HomeFax", homeFax));
            parameters.Add(new Item("HomeEmail", homeEmail));
            parameters.Add(new Item("HomePhone", homePhone));
            parameters.Add(new Item("ShowHomeInfo", showHomeInfo));
            parameters.Add(new Item("RollCallStatus", rollCallStatus));
            parameters.Add(new Item("RollCallTimestamp", rollCallTimestamp));
            parameters.Add(new Item("GroupChanged", groupChanged));
            parameters.Add(new Item("PreviousGroupSysList", previousGroupSysList));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("UserID", userID));
            parameters.Add(new Item("UserTypeSys", userTypeSys));
            parameters.Add(new Item("GroupChangedTimestamp", groupChangedTimestamp));
            parameters.Add(new Item("ColumnLocked", columnLocked));
            parameters.Add(new Item("UserPIN", userPin));

            return InsertUpdateUsersStatusesQuery(parameters);
        }

        public string InsertUpdateUsersStatusesQuery(BDUsersStatuses item)
        {
            // Builds its own list with nameof names instead of forwarding to the typed overload.
            // It also sends OrganizationLocationSys and OrganizationLocationName, which the typed
            // overload does not send. Renaming a BDUsersStatuses property renames the matching
            // Item.
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item(nameof(item.ContactSys), item.ContactSys));
            parameters.Add(new Item(nameof(item.FirstName), item.FirstName));
            parameters.Add(new Item(nameof(item.LastName), item.LastName));
            parameters.Add(new Item(nameof(item.Ext), item.Ext));
            parameters.Add(new Item(nameof(item.OriginalComment), item.OriginalComment));
            parameters.Add(new Item(nameof(item.StaticComment), item.StaticComment));
            parameters.Add(new Item(nameof(item.Status), item.Status));
            parameters.Add(new Item(nameof(item.StatusSys), item.StatusSys));
            parameters.Add(new Item(nameof(item.StatusTypeSys), item.StatusTypeSys));
            parameters.Add(new Item(nameof(item.OrganizationSys), item.OrganizationSys));
            parameters.Add(new Item(nameof(item.EmailAddress), item.EmailAddress));
            parameters.Add(new Item(nameof(item.DateReturning), item.DateReturning));
            parameters.Add(new Item(nameof(item.TimeReturning), item.TimeReturning));
            parameters.Add(new Item(nameof(item.Comment), item.Comment));
            parameters.Add(new Item(nameof(item.DateUpdated), item.DateUpdated));
            parameters.Add(new Item(nameof(item.LocationSys), item.LocationSys));
            parameters.Add(new Item(nameof(item.LocationName), item.LocationName));
            parameters.Add(new Item(nameof(item.OrganizationLocationSys), item.OrganizationLocationSys));
            parameters.Add(new Item(nameof(item.OrganizationLocationName), item.OrganizationLocationName));
            parameters.Add(new Item(nameof(item.AccountSys), item.AccountSys));
            parameters.Add(new Item(nameof(item.UserName), item.UserName));
            parameters.Add(new Item(nameof(item.ColorCode), item.ColorCode));
            parameters.Add(new Item(nameof(item.UserSys), item.UserSys));
            parameters.Add(new Item(nameof(item.GroupSysList), item.GroupSysList));
            parameters.Add(new Item(nameof(item.GroupList), item.GroupList));
            parameters.Add(new Item(nameof(item.Cell), item.Cell));
            parameters.Add(new Item(nameof(item.Pager), item.Pager));
            parameters.Add(new Item(nameof(item.Phone), item.Phone));
            parameters.Add(new Item(nameof(item.Fax), item.Fax));
            parameters.Add(new Item(nameof(item.ContactPictureLocation), item.ContactPictureLocation));
            parameters.Add(new Item(nameof(item.Position), item.Position));
            parameters.Add(new Item(nameof(item.HomeAddress), item.HomeAddress));
            parameters.Add(new Item(nameof(item.HomeCity), item.HomeCity));
            parameters.Add(new Item(nameof(item.HomeState), item.HomeState));
            parameters.Add(new Item(nameof(item.HomeZip), item.HomeZip));
            parameters.Add(new Item(nameof(item.HomeFax), item.HomeFax));
            parameters.Add(new Item(nameof(item.HomeEmail), item.HomeEmail));
            parameters.Add(new Item(nameof(item.HomePhone), item.HomePhone));
            parameters.Add(new Item(nameof(item.ShowHomeInfo), item.ShowHomeInfo));
            parameters.Add(new Item(nameof(item.RollCallStatus), item.RollCallStatus));
            parameters.Add(new Item(nameof(item.RollCallTimestamp), item.RollCallTimestamp));
            parameters.Add(new Item(nameof(item.GroupChanged), item.GroupChanged));
            parameters.Add(new Item(nameof(item.PreviousGroupSysList), item.PreviousGroupSysList));
            parameters.Add(new Item(nameof(item.SyncRequired), item.SyncRequired));
            parameters.Add(new Item(nameof(item.UserID), item.UserID));
            parameters.Add(new Item(nameof(item.UserTypeSys), item.UserTypeSys));
            parameters.Add(new Item(nameof(item.GroupChangedTimestamp), item.GroupChangedTimestamp));
            parameters.Add(new Item(nameof(item.ColumnLocked), item.ColumnLocked));
            parameters.Add(new Item(nameof(item.UserPIN), item.UserPIN));
            
            return InsertUpdateUsersStatusesQuery(parameters);
        }

        public string InsertUpdateUserTypesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_InsertUpdateUserTypes {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// All three arguments are optional and always sent. BitLegend is sent under that name, not
        /// UserTypeBitLegend.
        /// </summary>
        public string InsertUpdateUserTypesQuery(int? userTypeSys = null, string userTypeName = null, int? bitLegend = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("UserTypeSys", userTypeSys));
            parameters.Add(new Item("UserTypeName", userTypeName));
            parameters.Add(new Item("BitLegend", bitLegend));

            return InsertUpdateUserTypesQuery(parameters);
        }

        /// <summary>
        /// Forwards the key, the name and BitLegend by position.
        /// </summary>
        public string InsertUpdateUserTypesQuery(BDUserTypes item) { return InsertUpdateUserTypesQuery(item.UserTypeSys, item.UserTypeName, item.BitLegend); }
        
        public string UpdateRollCallDetailSyncRequiredQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_UpdateRollCallDetailSyncRequired {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// syncRequired defaults to false, so a call with only the key and the date sends
        /// SyncRequired false.
        /// </summary>
        public string UpdateRollCallDetailSyncRequiredQuery(Guid rollCallDetailSys, DateTime dateUpdated, bool syncRequired = false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallDetailSys", rollCallDetailSys));
            parameters.Add(new Item("DateUpdated", dateUpdated));
            parameters.Add(new Item("SyncRequired", syncRequired));

            return UpdateRollCallDetailSyncRequiredQuery(parameters);
        }
        
        public string UpdateRollCallHeaderSyncRequiredQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_UpdateRollCallHeaderSyncRequired {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Both syncRequired and filterSettingsChanged default to false, so by default both flags
        /// are sent as false together with the key and the date.
        /// </summary>
        public string UpdateRollCallHeaderSyncRequiredQuery(Guid rollCallHeaderSys, DateTime dateUpdated, bool syncRequired = false, bool filterSettingsChanged = false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));
            parameters.Add(new Item("DateUpdated", dateUpdated));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("FilterSettingsChanged", filterSettingsChanged));

            return UpdateRollCallHeaderSyncRequiredQuery(parameters);
        }

        public string UpdateRollCallViewSyncRequiredQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_UpdateRollCallViewSyncRequired {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// Same three-value shape as the detail sync update, with SyncRequired defaulting to false.
        /// </summary>
        public string UpdateRollCallViewSyncRequiredQuery(Guid rollCallViewSys, DateTime dateUpdated, bool syncRequired = false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallViewSys", rollCallViewSys));
            parameters.Add(new Item("DateUpdated", dateUpdated));
            parameters.Add(new Item("SyncRequired", syncRequired));

            return UpdateRollCallViewSyncRequiredQuery(parameters);
        }

        public string UpdateUserGroupQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_UpdateUserGroup {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The single group key is sent under the GroupSysList name, so this overload and the list
        /// overload below fill the same procedure parameter. A null groupSys sends a null
        /// GroupSysList. Only this overload adds ForceUpdate, which defaults to false. SyncRequired
        /// defaults to true.
        /// </summary>
        public string UpdateUserGroupQuery(int contactSys, int? groupSys, bool syncRequired = true, bool forceUpdate = false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("ContactSys", contactSys));
            parameters.Add(new Item("GroupSysList", groupSys));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("ForceUpdate", forceUpdate));

            return UpdateUserGroupQuery(parameters);
        }

        public string UpdateUserLocationQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_UpdateUserLocation {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// locationSys is a required int, so this overload cannot send a null location.
        /// SyncRequired defaults to true and ForceUpdate to false.
        /// </summary>
        public string UpdateUserLocationQuery(int contactSys, int locationSys, bool syncRequired = true, bool forceUpdate = false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("ContactSys", contactSys));
            parameters.Add(new Item("LocationSys", locationSys));
            parameters.Add(new Item("SyncRequired", syncRequired));
            parameters.Add(new Item("ForceUpdate", forceUpdate));

            return UpdateUserLocationQuery(parameters);
        }

        /// <summary>
        /// Duplicates are removed before the keys go through the ToString helper, which here uses a
        /// pipe separator, not the comma used in GetUsersStatusesQuery. Example: [3, 5, 3] becomes
        /// the distinct sequence 3, 5 before formatting. A null or empty list sends null, and
        /// ForceUpdate is not added on this path.
        /// </summary>
        public string UpdateUserGroupQuery(int contactSys, List<int> groupSysList, bool syncRequired = true)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("ContactSys", contactSys));
            parameters.Add(new Item("GroupSysList", groupSysList == null || groupSysList.Count == 0 ? null : groupSysList.Distinct().ToString("|")));
            parameters.Add(new Item("SyncRequired", syncRequired));

            return UpdateUserGroupQuery(parameters);
        }
        
        /// <summary>
        /// A fixed string with no parameters. The trailing space is harmless if it is run as is.
        /// </summary>
        public string CleanUpRollCallsQuery()
        {
            return "EXEC dbo.eb_CleanUpRollCalls ";
        }

        public string ClearUsersRollCallStatusQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_ClearUsersRollCallStatus {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// The header key is optional and is still sent as null when omitted.
        /// </summary>
        public string ClearUsersRollCallStatusQuery(Guid? rollCallHeaderSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallHeaderSys", rollCallHeaderSys));

            return ClearUsersRollCallStatusQuery(parameters);
        }

        public string UpdateUsersStatusesSyncRequiredQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_UpdateUsersStatusesSyncRequired {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// syncRequired defaults to false, so by default this sends SyncRequired false for the
        /// contact.
        /// </summary>
        public string UpdateUsersStatusesSyncRequiredQuery(int contactSys, bool syncRequired = false)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("ContactSys", contactSys));
            parameters.Add(new Item("SyncRequired", syncRequired));

            return UpdateUsersStatusesSyncRequiredQuery(parameters);
        }

        public string GetRollCallStatusesQuery(ArrayList<Item> parameters)
        {
            return $"EXEC dbo.eb_GetRollCallStatuses {PrepareParameters(parameters)}";
        }

        /// <summary>
        /// One optional roll call status key.
        /// </summary>
        public string GetRollCallStatusesQuery(int? rollCallStatusSys = null)
        {
            ArrayList<Item> parameters = new ArrayList<Item>();

            parameters.Add(new Item("RollCallStatusSys", rollCallStatusSys));

            return GetRollCallStatusesQuery(parameters);
        }

        #endregion

        #region Extended Generate Sql Functions

        /// <summary>
        /// A fixed EXEC string with no parameters.
        /// </summary>
        public string GetInputsQuery()
        {
            return "EXEC dbo.eb_GetInputs ";
        }
       
        /// <summary>
        /// nameof makes the Item name includeDeleted, so renaming this C# parameter renames the SQL
        /// parameter too. The device builders join with + rather than interpolation, which gives
        /// the same text.
        /// </summary>
        public string GetDevicesQuery(bool includeDeleted = false)
        {
            var parameters = new ArrayList<Item>();
            parameters.Add(new Item(nameof(includeDeleted), includeDeleted));
            
            return "EXEC dbo.eb_GetDevices " + PrepareParameters(parameters);
        }
        /// <summary>
        /// The Item is named deviceName in lower camel case, like the other device builders, while
        /// the rest of the class uses upper camel case.
        /// </summary>
        public string GetDeviceByNameQuery(string name)
        {
            var parameters = new ArrayList<Item>();
            parameters.Add(new Item("deviceName", name));
            
            return "EXEC dbo.eb_GetDeviceByName " + PrepareParameters(parameters);
        }

        /// <summary>
        /// Takes the device key as a plain int. The entity overload at the end of the region
        /// forwards the entity's DeviceSys here.
        /// </summary>
        public string GetDeviceDeleteQuery(int deviceSys)
        {
            var parameters = new ArrayList<Item>();
            parameters.Add(new Item("deviceSys", deviceSys));

            return "EXEC dbo.eb_DeleteDeviceBySys " + PrepareParameters(parameters);
        }
        /// <summary>
        /// All three values are always sent. port is a plain int, so it cannot be null.
        /// </summary>
        public string GeteDeviceInsertQuery(string name, string ipAddress, int port)
        {
            var parameters = new ArrayList<Item>();
            parameters.Add(new Item("deviceName", name));
            parameters.Add(new Item("ipAddress", ipAddress));
            parameters.Add(new Item("port", port));

            return "EXEC dbo.eb_InsertDevice " + PrepareParameters(parameters);
        }
        /// <summary>
        /// The key is added first, then the same three values as the insert builder.
        /// </summary>
        public string GeteDeviceUpdateQuery(int deviceSys, string deviceName, string ipAddress, int port)
        {
            var parameters = new ArrayList<Item>();
            parameters.Add(new Item("deviceSys", deviceSys));
            parameters.Add(new Item("deviceName", deviceName));
            parameters.Add(new Item("ipAddress", ipAddress));
            parameters.Add(new Item("port", port));

            return "EXEC dbo.eb_UpdateDevice " + PrepareParameters(parameters);
        }
        /// <summary>
        /// The two keys use different casing, deviceSys and IotDeviceSys. The procedure lacks the
        /// eb_ prefix.
        /// </summary>
        public string GetIotDeviceSysUpdateQuery(int deviceSys, int iotDeviceSys)
        {
            var parameters = new ArrayList<Item>();
            parameters.Add(new Item("deviceSys", deviceSys));
            parameters.Add(new Item("IotDeviceSys", iotDeviceSys));

            return "EXEC dbo.UpdateDevicesIotSys " + PrepareParameters(parameters);
        }
        /// <summary>
        /// Returns an empty string when the device name or IP address is null or empty, instead of
        /// building a query. ExecuteNonQuery turns that text into 0 without opening a connection,
        /// and LoadSQL into null, so such devices pass through without a database call. The key is
        /// read from device.Sys.
        /// </summary>
        public string InsertUpdateDevicesQuery(BDDevices device) {

            if (string.IsNullOrEmpty(device.IOTDeviceName) || string.IsNullOrEmpty(device.IPAddress))
            {
                return string.Empty;
            }

            ArrayList<Item> parameters = new ArrayList<Item>();
            parameters.Add(new Item("deviceSys", device.Sys));
            parameters.Add(new Item("deviceName", device.IOTDeviceName));
            parameters.Add(new Item("ipAddress", device.IPAddress));
            parameters.Add(new Item("port", device.Port));
            parameters.Add(new Item("IotDeviceSys", device.IotDeviceSys));

            return $"EXEC dbo.InsertUpdateDevices {PrepareParameters(parameters)}";
        }
        /// <summary>
        /// Forwards device.DeviceSys to the int overload.
        /// </summary>
        public string GetDeviceDeleteQuery(BDDevices device)
        {
            return GetDeviceDeleteQuery(device.DeviceSys);
        }
        #endregion

        #region Local DB Upgrade

        /// <summary>
        /// Raised by UpgradeDBReportProgress on whichever thread runs the upgrade. The message
        /// travels as the UserState of the ProgressChangedEventArgs.
        /// </summary>
        public event ProgressChangedEventHandler UpgradeDBProgressChanged;

        /// <summary>
        /// With no subscribers the null check skips the call, so progress reporting costs nothing
        /// when nobody listens.
        /// </summary>
        protected void UpgradeDBReportProgress(int progressPercentage, string message = "")
        {
            if (UpgradeDBProgressChanged != null)
            {
                UpgradeDBProgressChanged(this, new ProgressChangedEventArgs(progressPercentage, message));
            }
        }

        /// <summary>
        /// Uses the script path from Global.UpgradeScriptFullFileName. firstTime only changes the
        /// wording of the progress messages.
        /// </summary>
        public void ExecuteDBUpgradeScript(bool firstTime)
        {
            ExecuteDBUpgradeScript(Global.UpgradeScriptFullFileName, firstTime);
        }

        /// <summary>
        /// Checks the arguments before anything runs. A blank name throws ArgumentException and a
        /// missing file throws PException. In both cases no progress event is raised and no SQL
        /// runs.
        /// </summary>
        public void ExecuteDBUpgradeScript(string fileName, bool firstTime)
        {
            if (string.IsNullOrWhiteSpace(fileName))
            {
                throw new ArgumentException("Invalid upgrade script file name.");
            }

            if (!File.Exists(fileName))
            {
                throw new PException("Upgrade script file is not found.");
            }

            // Splits on GO followed by CRLF or LF, in any letter case, and discards empty pieces.
            // Example: "A\r\nGO\r\nB\r\nGO\r\n" gives the pieces "A\r\n" and "B\r\n". Each piece
            // is then trimmed and run on its own.
            var queries = new List<string>(File.ReadAllText(fileName).Split(new string[] { "GO\r\n", "go\r\n", "Go\r\n", "gO\r\n", "GO\n", "go\n", "Go\n", "gO\n" }, StringSplitOptions.RemoveEmptyEntries));

            int counter = 0;

            // Reports 0 before the first batch so listeners can show the starting state.
            UpgradeDBReportProgress(0, $"{(firstTime ? "Creating" : "Upgrading")} local DB...");

            // Each batch runs through ExecuteNonQuery(string), so it gets its own connection and
            // no transaction. An exception leaves the ForEach at once, earlier batches stay
            // applied, and the final 100 report is not sent.
            queries.ForEach(q =>
            {
                string tmp;

                // Pieces that trim to empty text are skipped but still counted below, so the
                // percentage still reaches 100 on the last piece.
                if (q != null)
                {
                    tmp = q.Trim();

                    if (tmp.Length > 0)
                    {
                        ExecuteNonQuery(tmp);
                    }
                }

                counter++;

                // Truncates the percentage to an int. With eight pieces the reports are 12, 25,
                // 37, 50, 62, 75, 87 and 100, because 12.5, 37.5, 62.5 and 87.5 all drop their
                // fractions.
                UpgradeDBReportProgress((int)(counter * 100.0 / queries.Count), $"{(firstTime ? "Creating" : "Upgrading")} local DB...");
            });

            // A second report at 100 carries the success message. Listeners therefore see 100
            // twice when the last piece completes.
            UpgradeDBReportProgress(100, $"Local DB is {(firstTime ? "created" : "upgraded")} successfully.");
        }

        /// <summary>
        /// Moves the database file and its log into a new folder named after the current local
        /// time, rather than deleting them.
        /// </summary>
        public void RemoveDBFiles()
        {
            // Dashes replace colons in the time part because colons are not allowed in Windows
            // path names. Example: a run at 14:05:09 gives a folder ending "14-05-09".
            var backupPath = Path.Combine(Global.ApplicationBackupPath, DateTime.Now.ToString("yyyy-MM-dd HH-mm-ss"));

            // When the data folder does not exist, nothing is moved and no backup folder is
            // created.
            if (!Directory.Exists(Global.ApplicationDataPath))
            {
                return;
            }

            var fInfo = new FileInfo(Global.DBFullFileName);

            if (fInfo.Exists)
            {
                // The backup folder is created only once a file is actually found, so no empty
                // folder is left behind when neither file exists.
                if (!Directory.Exists(backupPath))
                {
                    Directory.CreateDirectory(backupPath);
                }

                // FileInfo.MoveTo throws if a file with that name already exists in the target
                // folder. Two calls within the same second resolve to the same folder.
                fInfo.MoveTo(Path.Combine(backupPath, fInfo.Name));
            }

            // Reuses the same variable for the log file and repeats the same check-create-move
            // sequence.
            fInfo = new FileInfo(Global.DBLogFullFileName);

            if (fInfo.Exists)
            {
                if (!Directory.Exists(backupPath))
                {
                    Directory.CreateDirectory(backupPath);
                }

                fInfo.MoveTo(Path.Combine(backupPath, fInfo.Name));
            }
        }

        /// <summary>
        /// Returns true when at least one of the two files had to be copied from the templates
        /// beside the executable. Files that already exist are left in place, but both still get
        /// their attributes and access rule applied on every call.
        /// </summary>
        public bool CreateDBFiles()
        {
            bool returnVal = false;
            // Creates the data folder first, because File.Copy does not create missing
            // directories.
            if (!Directory.Exists(Global.ApplicationDataPath))
            {
                Directory.CreateDirectory(Global.ApplicationDataPath);
            }

            if (!File.Exists(Global.DBFullFileName))
            {
                // Copies the template from the application base directory. File.Copy throws if the
                // template is absent. The existence check above keeps it from running over an
                // existing database file.
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EvtaRio.mdf"), Global.DBFullFileName);
                returnVal = true;
            }

            // The OR keeps whatever attributes the file already has and adds Archive and Normal.
            // This runs for new and pre-existing files alike.
            File.SetAttributes(Global.DBFullFileName, File.GetAttributes(Global.DBFullFileName) | FileAttributes.Archive | FileAttributes.Normal);

            // Grants the current Windows account full control of the database file on every call,
            // through AddFileSecurity.
            AddFileSecurity(Global.DBFullFileName, WindowsIdentity.GetCurrent().Name, FileSystemRights.FullControl, AccessControlType.Allow);

            // The log file follows the same copy, attribute and access steps as the data file, and
            // a copy here also sets the return value to true.
            if (!File.Exists(Global.DBLogFullFileName))
            {
                File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "EvtaRio_log.ldf"), Global.DBLogFullFileName);
                returnVal = true;
            }

            File.SetAttributes(Global.DBLogFullFileName, File.GetAttributes(Global.DBLogFullFileName) | FileAttributes.Archive | FileAttributes.Normal);

            AddFileSecurity(Global.DBLogFullFileName, WindowsIdentity.GetCurrent().Name, FileSystemRights.FullControl, AccessControlType.Allow);
            return returnVal;
        }
        /// <summary>
        /// Read, modify and write of the file's access control list. The new rule is added to the
        /// existing rules rather than replacing them. Any failure to read or write the list
        /// propagates to the caller.
        /// </summary>
        protected void AddFileSecurity(string fileName, string account, FileSystemRights rights, AccessControlType controlType)
        {
            FileSecurity fSecurity = File.GetAccessControl(fileName);
            fSecurity.AddAccessRule(new FileSystemAccessRule(account, rights, controlType));
            File.SetAccessControl(fileName, fSecurity);
        }

        #endregion

        /// <summary>
        /// The setter is protected, so only this class or a subclass can change the connection
        /// string after construction.
        /// </summary>
        public string ConnectionString { get; protected set; }

        /// <summary>
        /// A null argument falls back to LocalDBConnectionString, imported through the static using
        /// of Global. An empty string is not null and is kept as given.
        /// </summary>
        public DALocal(string connectionString = null)
        {
            ConnectionString = connectionString ?? LocalDBConnectionString;
        }

        /// <summary>
        /// Returns null for blank text and also when the statement produces no result set, so
        /// callers must be ready for null as well as for a DataSet.
        /// </summary>
        public DataSet LoadSQL(string query)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return null;
            }

            DataSet ret = new DataSet();

            // The connection is never opened here. SqlDataAdapter.Fill opens a closed connection
            // and closes it again afterwards.
            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                using (SqlCommand cmd = new SqlCommand(query, conn))
                {
                    using (SqlDataAdapter da = new SqlDataAdapter(cmd))
                    {
                        DateTime d = DateTime.Now;
                        // The logged form of the query is computed before execution, so the
                        // success and failure log lines use the same HideQueryPassword text.
                        string hq = DASytariaWS.HideQueryPassword(query);

                        try
                        {
                            da.Fill(ret);
                            // The duration is the wall-clock difference between the start time and
                            // the end of Fill, so it includes the connection open done by Fill.
                            Trace.WriteLine($"[DALocal]: Start Time: {d.ToString("yyyy-MM-dd HH:mm:ss.fff")}, Duration: {DateTime.Now.Subtract(d)}, Query: {hq}");

                            // A statement that returns no rows at all, such as an UPDATE, produces
                            // zero tables. The empty DataSet is disposed and null is returned in
                            // its place.
                            if (ret.Tables.Count == 0)
                            {
                                ret.Dispose();
                                ret = null;
                            }
                        }
                        catch (Exception)
                        {
                            // Logs the failed query with its timing. The bare throw then rethrows
                            // the original exception with its stack trace intact.
                            Trace.WriteLine($"[DALocal]: Start Time: {d.ToString("yyyy-MM-dd HH:mm:ss.fff")}, Duration: {DateTime.Now.Subtract(d)}, Failed Query: {hq}");

                            throw;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs the query, converts the resulting tables to a list of T, and disposes the DataSet
        /// in every case.
        /// </summary>
        public List<T> LoadSQL<T>(string query)
        {
            List<T> ret = null;
            DataSet ds = LoadSQL(query);

            try
            {
                ret = ds.ToList<T>();
            }
            finally
            {
                // The DataSet is disposed even when the conversion throws, and the null check
                // covers queries that returned no tables.
                if (ds != null)
                {
                    ds.Dispose();
                }
            }

            return ret;
        }

        /// <summary>
        /// Runs several SELECTs as one batch and, by default, checks that each one produced a
        /// table. Returns null for a null or empty list.
        /// </summary>
        public DataSet LoadSQL(List<string> queries, bool validateOutputResult = true)
        {
            if (queries == null || queries.Count == 0)
            {
                return null;
            }

            // A blank entry is rejected before anything runs, because it would produce no result
            // set and the table count below would no longer match the query count.
            if (queries.Exists(string.IsNullOrWhiteSpace))
            {
                throw new ArgumentException("Query cannot be blank.");
            }

            DataSet ret;

            // Joined with newlines into a single command, so all queries share one connection and
            // one round trip.
            string query = string.Join("\n", queries);

            ret = LoadSQL(query);

            // The check runs only when at least one table came back. Example: three queries
            // yielding two tables dispose the DataSet and throw PException. If no query returns a
            // table, LoadSQL already returned null and nothing is checked.
            if (validateOutputResult && ret != null && ret.Tables.Count > 0 && ret.Tables.Count != queries.Count)
            {
                ret.Dispose();

                throw new PException("Unexpected data tables count.");
            }

            return ret;
        }

        /// <summary>
        /// Blank text returns 0 without opening a connection. Otherwise the query is wrapped in a
        /// one-element list and sent down the batching path.
        /// </summary>
        public int ExecuteNonQuery(string query, bool useTransaction = false)
        {
            if (string.IsNullOrWhiteSpace(query))
            {
                return 0;
            }

            List<string> queries = new List<string>() { query };
            return ExecuteNonQuery(queries, useTransaction);
        }

        /// <summary>
        /// Runs the queries in batches on one connection and returns the sum of the counts reported
        /// by each batch. An empty or null list returns 0 before any connection is made.
        /// </summary>
        public int ExecuteNonQuery(List<string> queries, bool useTransaction = false, int maxBatchQueries = 50)
        {
            if (queries == null || queries.Count == 0)
            {
                return 0;
            }

            // A batch size below 1 is raised to 1, so each query runs on its own instead of the
            // loop never advancing.
            if (maxBatchQueries < 1)
            {
                maxBatchQueries = 1;
            }

            using (SqlConnection conn = new SqlConnection(ConnectionString))
            {
                OpenConnection(conn);

                // With useTransaction false the transaction is null, which the using statement
                // accepts. Batches then commit one by one, and a later failure leaves earlier
                // batches applied.
                using (SqlTransaction tran = useTransaction ? conn.BeginTransaction() : null)
                {
                    try
                    {
                        int ret = 0;

                        // Takes maxBatchQueries statements at a time, joined by newlines. Example:
                        // 120 queries with the default 50 run as batches of 50, 50 and 20,
                        // starting at indexes 0, 50 and 100.
                        for (int i = 0; i < queries.Count; i += maxBatchQueries)
                        {
                            string query = string.Join("\n", queries.Skip(i).Take(maxBatchQueries));
                            string hq = DASytariaWS.HideQueryPassword(query);
                            DateTime d = DateTime.Now;

                            using (SqlCommand cmd = new SqlCommand(query, conn, tran))
                            {
                                // Adds up the count returned by each batch. A batch holding
                                // several statements reports a single total.
                                ret += cmd.ExecuteNonQuery();
                            }

                            Trace.WriteLine($"[DALocal]: Start Time: {d.ToString("yyyy-MM-dd HH:mm:ss.fff")}, Duration: {DateTime.Now.Subtract(d)}, Query: {hq}");
                        }

                        // Commits only after every batch has succeeded, so with a transaction the
                        // whole list succeeds or fails together.
                        if (tran != null)
                        {
                            tran.Commit();
                        }

                        return ret;
                    }
                    catch (Exception)
                    {
                        // A failure during rollback is swallowed so that the original exception,
                        // not the rollback error, reaches the caller.
                        try
                        {
                            if (tran != null)
                            {
                                tran.Rollback();
                            }
                        }
                        catch
                        {
                        }

                        throw;
                    }
                }
            }
        }

        /// <summary>
        /// Every parameterised builder in this class formats its Items here.
        /// DAServer.PrepareParameters decides how names, nulls and values are written.
        /// </summary>
        public string PrepareParameters(ArrayList<Item> parameters)
        {
            return DAServer.PrepareParameters(parameters, null, true);
        }

        /// <summary>
        /// SELECT 1 always returns one table, so LoadSQL returns a DataSet that can be disposed
        /// straight away. On failure the masked connection string is logged before the original
        /// exception is rethrown.
        /// </summary>
        public void TestConnection()
        {
            try
            {
                LoadSQL("SELECT 1 AS Col").Dispose();
            }
            catch (Exception)
            {
                Trace.WriteLine($"[DALocal]: Attempted Connection String |{MaskedConnectionString()}|");
                throw;
            }
        }

        /// <summary>
        /// Opens the connection only when it is not already open. Opens that take one second or
        /// more are written to Trace.
        /// </summary>
        protected void OpenConnection(SqlConnection conn)
        {
            try
            {
                if (conn != null && conn.State != ConnectionState.Open)
                {
                    DateTime d = DateTime.Now;

                    conn.Open();

                    TimeSpan ts = DateTime.Now.Subtract(d);

                    if (ts.TotalSeconds >= 1)
                    {
                        Trace.WriteLine($"[DALocal]: connection is opened at {DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")}, duration: {ts}");
                    }
                }
            }
            catch (Exception)
            {
                // Logs the masked connection string before rethrowing, so failed opens can be
                // traced without the password appearing in the log.
                Trace.WriteLine($"[DALocal]: Attempted Connection String |{MaskedConnectionString()}|");
                throw;
            }
        }

        /// <summary>
        /// Replaces a non-empty password with five asterisks and returns the rebuilt string. If the
        /// connection string cannot be parsed, it returns an empty string instead of throwing, so
        /// the logging code that calls it does not raise a second error.
        /// </summary>
        protected string MaskedConnectionString()
        {
            try
            {
                var builder = new SqlConnectionStringBuilder(ConnectionString);

                if (!string.IsNullOrEmpty(builder.Password))
                {
                    builder.Password = "*****";
                }

                return builder.ConnectionString;
            }
            catch
            {
                return string.Empty;
            }
        }
    }
}
