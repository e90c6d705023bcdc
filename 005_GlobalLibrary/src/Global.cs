/*
 * Most paths here are derived from one per-user local application data folder, so moving that root
 * moves the backup, pictures and database files together. The upgrade script path is the exception
 * and is resolved from the program's base directory. The date and time formats follow the current
 * culture, and the sort-order helpers convert between a mode and its column-list text.
 */
using System;
using System.Globalization;
using System.IO;

namespace GlobalLibrary
{
    /// <summary>
    /// Paths, connection string and display formats of the client's local data, shared by the data
    /// layer. The local database is the file pair copied into ApplicationDataPath and attached by
    /// LocalDBConnectionString.
    /// </summary>
    public static class Global
    {
        public static string ApplicationDataPath
        {
            // This is recomputed on every read, and nothing here creates the folder.
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Sytaria", "EvtaRioOffline"); }
        }

        public static string ApplicationBackupPath
        {
            get { return Path.Combine(ApplicationDataPath, "Backup"); }
        }

        public static string UserPicturesPath
        {
            get { return Path.Combine(ApplicationDataPath, "UserPictures"); }
        }

        public static string DBFullFileName
        {
            get { return Path.Combine(ApplicationDataPath, "EvtaRio.mdf"); }
        }

        public static string DBLogFullFileName
        {
            get { return Path.Combine(ApplicationDataPath, "EvtaRio_log.ldf"); }
        }

        public static string UpgradeScriptFullFileName
        {
            // This script comes from the program's own folder, not from the per-user data folder.
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "UpgradeDB.sql"); }
        }

        public static string LocalDBConnectionString
        {
            get { return string.Format(@"Data Source=(LocalDB)\MSSQLLocalDB;AttachDbFilename={0};Integrated Security=True", DBFullFileName); }
        }

        public static string DateEBFormat
        {
            // The format is read on each access, so a change to the current culture shows at the
            // next read.
            get { return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern; }
        }

        public static string TimeEBFormat
        {
            get { return CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern; }
        }

        /// <summary>
        /// Sort order text is the column list "LastName, FirstName" or "FirstName, LastName"; any
        /// other text gives defaultMode.
        /// </summary>
        public static UserNameSortOrderModes ParseUserNameSortOrderColumns(string columns, UserNameSortOrderModes defaultMode)
        {
            // Spaces are removed and case is ignored, so "lastname ,firstName" gives
            // LastNameFirstName, while null becomes empty and falls through to defaultMode.
            string text = (columns ?? string.Empty).Replace(" ", string.Empty);
            if (string.Equals(text, "LastName,FirstName", StringComparison.OrdinalIgnoreCase))
                return UserNameSortOrderModes.LastNameFirstName;
            if (string.Equals(text, "FirstName,LastName", StringComparison.OrdinalIgnoreCase))
                return UserNameSortOrderModes.FirstNameLastName;
            return defaultMode;
        }

        public static string FormatUserNameSortOrderColumns(UserNameSortOrderModes mode)
        {
            // Both texts parse back through ParseUserNameSortOrderColumns, and any mode other than
            // LastNameFirstName writes the first-name-first text.
            return mode == UserNameSortOrderModes.LastNameFirstName ? "LastName, FirstName" : "FirstName, LastName";
        }
    }
}
