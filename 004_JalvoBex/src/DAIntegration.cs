/*
 * Reads the facial-recognition integration settings for the current organization from the server
 * and turns them into typed setting objects. The constructor creates and initializes its own
 * DAServer instead of using the one held by DACommon. GetFacialRecognitionIntegrations runs one
 * SQL query and keeps the rows whose partner is "SAFR". It groups those rows by integration key
 * and builds one IntegrationSettingSafr per group, taking the user name, password and directory
 * from that group's name/value rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalvoBex
{
    public class DAIntegration
    {
        private readonly DAServer _daServer;
        /// <summary>
        /// These class names form the SQL IN list, but only rows whose AccessPartner is "SAFR"
        /// become results below.
        /// </summary>
        private readonly List<string> _facialIntegrationClasses = new List<string>() { "IntegrationSafr" };

        public DAIntegration()
        {
            _daServer = new DAServer();
            _daServer.Init(DASettings.WebServiceAddress);
        }

        public List<IntegrationSetting> GetFacialRecognitionIntegrations()
        {
            //Load integration settings:
            List<IntegrationSetting> retVal = new List<IntegrationSetting>();
            // The query returns one row per stored setting value, tagged with its integration key
            // and name, and leaves out the "Integration Enabled" setting. Join puts "','" between
            // names and the format adds the outer quotes, so two entries A and B give IN
            // ('A','B').
            string sql = string.Format(
                 @"
                SELECT aip.AccessPartner, ui.UserIntegrationSys, ui.IntegrationName, uis.Name, uiv.Value FROM UserIntegrationValues uiv
                JOIN UserIntegrationSettings uis ON uis.UserIntegrationSettingSys = uiv.UserIntegrationSettingSys
                JOIN AccessIntegrationPartners aip ON aip.AccessIntegrationPartnerSys = uis.AccessIntegrationPartnerSys
                JOIN UserIntegrations ui ON ui.AccessIntegrationPartnerSys = aip.AccessIntegrationPartnerSys
                    AND ui.UserIntegrationSys = uiv.UserIntegrationSys
                WHERE ui.CurrentValue = 1 AND ui.IsActive = 1 AND ui.OrganizationSys = ${0}
                AND uis.Name <> 'Integration Enabled' AND aip.ClassName IN ('{1}')",
                    DASettings.OrganizationSys, string.Join("','", _facialIntegrationClasses));

            DataSet ds = _daServer.LoadSQL(sql, true);
            // A null result, no tables or no rows all give an empty list.
            if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
                return retVal;

            List<IntegrationSettingInternal> settings = new List<IntegrationSettingInternal>();
            foreach (DataRow dr in ds.Tables[0].Rows)
            {

                string partnerName = dr["AccessPartner"].ToString();
                if (partnerName == "SAFR")
                    settings.Add(new IntegrationSettingInternal()
                    {
                        Sys = Convert.ToInt32(dr["UserIntegrationSys"]),
                        Name = dr["IntegrationName"].ToString(),
                        Type = partnerName,
                        SettingName = dr["Name"].ToString(),
                        SettingValue = dr["Value"].ToString()
                    });
            }

            // Each group gathers all setting rows of one integration. For example, three rows with
            // Sys 7 for User Name, Password and Directory become one item with key 7.
            foreach (var grouping in settings.GroupBy(x => x.Sys))
            {
                List<IntegrationSettingInternal> groupSettings = grouping.ToList();
                // The integration's name and type come from the first row of the group.
                if (groupSettings[0].Type == "SAFR")
                {
                    IntegrationSettingSafr item = new IntegrationSettingSafr()
                    {
                        Type = "SAFR",
                        Sys = grouping.Key,
                        Name = groupSettings[0].Name
                    };

                    foreach (IntegrationSettingInternal s in groupSettings)
                    {
                        // Each property takes the first value whose setting name matches and stays
                        // null if that setting is absent.
                        item.UserName = groupSettings.Where(x => x.SettingName == "User Name").Select(x => x.SettingValue).FirstOrDefault();
                        item.Password = groupSettings.Where(x => x.SettingName == "Password").Select(x => x.SettingValue).FirstOrDefault();
                        item.Directory = groupSettings.Where(x => x.SettingName == "Directory").Select(x => x.SettingValue).FirstOrDefault();
                    }

                    retVal.Add(item);
                }
            }

            return retVal;
        }

        #region Private Members
        /// <summary>
        /// Holds one flattened query row before the rows are grouped per integration.
        /// </summary>
        private class IntegrationSettingInternal
        {
            public int Sys { get; set; }
            public string Name { get; set; }
            public string Type { get; set; }
            public string SettingName { get; set; }
            public string SettingValue { get; set; }
        }
        #endregion
    }
}
