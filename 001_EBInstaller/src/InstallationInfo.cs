/*
 * Holds registration details as public fields and converts them to and from one string of
 * '|'-separated fields in a fixed order. ToString writes eleven fields by position, and the string
 * constructor calls the virtual Init, which reads the same positions back. Init skips any position
 * past the end of the split array, so a shorter string leaves the trailing fields at their
 * defaults. A derived class's Init and ToString add fields after these eleven, so the existing
 * order must not change.
 */
using System;
using System.Text;

namespace EBInstaller
{
    /// <summary>
    /// Installation information which will be stored in the registry or in the license file.
    /// </summary>
    public class InstallationInfo
    {
        /// <summary>
        /// Field values must not contain this character, because one that does shifts every later
        /// position when the string is parsed.
        /// </summary>
        protected const char Separator = '|';

        #region Public Fields
        public string RegistrationCode;
        public string OrganizationName;
        public string ComputerName;
        public string DeviceID;
        public string WindowsKey;
        public string UserName;
        public string OSVersion;
        public int OrganizationSys;
        public bool IsUpgrade;
        public Version EBVersion;
        public long InstallationHistorySys;
        #endregion

        #region Constructors
        /// <summary> Construct empty installation info. </summary>
        public InstallationInfo()
        {
        }

        /// <summary> 
        /// Construct an installation info by deserializing from a serialized installation info object. 
        /// </summary>
        /// <param name="installationInfoStr">
        /// Serialized installation information string returned by ToString().
        /// </param>
        public InstallationInfo(string installationInfoStr)
        {
            Init(installationInfoStr);
        }
        #endregion

        #region Core Methods
        protected virtual void Init(string installationInfoStr)
        {
            // Null or empty input leaves every field at its default.
            if (string.IsNullOrEmpty(installationInfoStr))
                return;

            string[] items = installationInfoStr.Split(Separator);
            if (items == null || items.Length == 0)
                return;

            if (items.Length > 0)
                RegistrationCode = items[0];

            // Convert.ToInt32 throws on a non-numeric or empty field, and the exception leaves
            // Init, and the constructor, part way through.
            if (items.Length > 1)
                OrganizationSys = Convert.ToInt32(items[1]);

            if (items.Length > 2)
                OrganizationName = items[2];

            // Only "11" reads back as an upgrade, which matches the "11" or "1" that ToString
            // writes; "1" or any other number gives false.
            if (items.Length > 3)
                IsUpgrade = Convert.ToInt32(items[3]) == 11;

            // An empty field is skipped because ToString writes a null EBVersion as nothing; a
            // present value needs at least major.minor, for example "2.5".
            if (items.Length > 4 && !string.IsNullOrEmpty(items[4]))
                EBVersion = new Version(items[4]);

            if (items.Length > 5)
                ComputerName = items[5];

            if (items.Length > 6)
                DeviceID = items[6];

            if (items.Length > 7)
                WindowsKey = items[7];

            if (items.Length > 8)
                OSVersion = items[8];

            if (items.Length > 9)
                UserName = items[9];

            // The value must parse as a 64-bit number; an empty field throws.
            if (items.Length > 10)
                InstallationHistorySys = Convert.ToInt64(items[10]);
        }

        /// <summary> Serializa installation information into a string. </summary>
        public override string ToString()
        {
            // Example: code "ABC", OrganizationSys 7, name "Org", not an upgrade, version 1.2,
            // null strings elsewhere and history 0 produce "ABC|7|Org|1|1.2||||||0", because null
            // strings append nothing.
            var ret = new StringBuilder();

            // The order is important and must compatible with the InstallationInfoEx object.
            ret.Append(RegistrationCode);
            ret.Append(Separator);
            ret.Append(OrganizationSys.ToString());
            ret.Append(Separator);
            ret.Append(OrganizationName);
            ret.Append(Separator);
            ret.Append(IsUpgrade ? "11" : "1");
            ret.Append(Separator);
            ret.Append(EBVersion);
            ret.Append(Separator);
            ret.Append(ComputerName);
            ret.Append(Separator);
            ret.Append(DeviceID);
            ret.Append(Separator);
            ret.Append(WindowsKey);
            ret.Append(Separator);
            ret.Append(OSVersion);
            ret.Append(Separator);
            ret.Append(UserName);
            ret.Append(Separator);
            // No separator follows the last field, so a derived ToString must add its own
            // separator before any extra field.
            ret.Append(InstallationHistorySys.ToString());

            return ret.ToString();
        }
        #endregion
    }
}
