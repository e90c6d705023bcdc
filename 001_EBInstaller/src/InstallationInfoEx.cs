using System;
namespace EBInstaller
{
    /// <summary>
    /// Installation information which will be stored in the registry or in the license file.
    /// </summary>
    public class InstallationInfoEx : InstallationInfo
    {
        #region Public Fields
        /// <summary>
        /// Kept when the input has no field 11 or that field is empty.
        /// </summary>
        public EBInterfaces EBInterface = EBInterfaces.Database;
        #endregion

        #region Constructors
        /// <summary> Construct empty installation info. </summary>
        public InstallationInfoEx ()
        {}

        /// <summary> 
        /// Construct an installation info by deserializing from a serialized installation info object. 
        /// </summary>
        /// <param name="installationInfoExStr">
        /// Serialized installation information string returned by ToString().
        /// </param>
        public InstallationInfoEx(string installationInfoExStr)
        {
            Init(installationInfoExStr);
        }
        public InstallationInfoEx(InstallationInfo installationInfo)
        {
            // Copies through the serialized form. If the argument is itself an InstallationInfoEx,
            // its virtual ToString carries field 11, so the interface is copied too.
            Init(installationInfo == null ? string.Empty : installationInfo.ToString());
        }
        public InstallationInfoEx(InstallationInfo installationInfo, EBInterfaces ebInterface)
        {
            Init(installationInfo == null ? string.Empty : installationInfo.ToString());
            // Set after Init so it overrides any interface read from the source.
            EBInterface = ebInterface;
        }
        #endregion

        #region Core Methods
        protected override void Init(string  installationInfoExStr)
        {
            base.Init(installationInfoExStr);

            if (string.IsNullOrEmpty(installationInfoExStr))
                return;

            string[] items = installationInfoExStr.Split(Separator);
            if (items == null || items.Length == 0)
                return;

            // Base Init has already parsed fields 0–10, so only field 11 is read here.
            if (items.Length > 11)
            {
                if (!string.IsNullOrEmpty(items[11]))
                    EBInterface = (EBInterfaces) Convert.ToInt32(items[11]);
            }
        }

        /// <summary> Serializa installation information into a string. </summary>
        public override string ToString()
        {
            // Appends the enum's numeric value as field 11.
            return base.ToString() + string.Format("{0}{1}", Separator, (int)EBInterface);
        }
        #endregion
    }
}
