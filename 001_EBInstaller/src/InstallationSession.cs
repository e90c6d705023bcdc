using System;
using System.Linq;
using System.Net.NetworkInformation;
using Microsoft.Win32;

using EBInstaller.TrialWebService;

namespace EBInstaller
{
    /// <summary>
    /// The installation of one product part on this machine: its stored registration and its
    /// trial state at the trial web service.
    /// </summary>
    public class InstallationSession
    {
        private const string RegistryKeyName = "HKEY_CURRENT_USER\\Software\\Sytaria\\EvtaRioOffline";
        private const string RegistryValueName = "InstallationInfo";

        public EBInterfaces EBInterface { get; set; }

        /// <summary>
        /// This machine's id: the MAC of the first interface that is up and not loopback, as hex
        /// without separators; empty when no such interface exists.
        /// </summary>
        public string DeviceID { get; private set; }

        public InstallationSession(EBInterfaces ebInterface)
        {
            EBInterface = ebInterface;
            DeviceID = (from nic in NetworkInterface.GetAllNetworkInterfaces()
                        where nic.OperationalStatus == OperationalStatus.Up && nic.NetworkInterfaceType != NetworkInterfaceType.Loopback
                        select nic.GetPhysicalAddress().ToString()).FirstOrDefault() ?? string.Empty;
        }

        /// <summary> The stored registration; null when there is none, throwing when it is corrupt. </summary>
        public InstallationInfoEx GetRegistryInstallationInfo()
        {
            var value = Registry.GetValue(RegistryKeyName, RegistryValueName, null) as string;
            return string.IsNullOrEmpty(value) ? null : new InstallationInfoEx(value);
        }

        public void SetRegistryInstallationInfo(InstallationInfoEx installationInfo)
        {
            Registry.SetValue(RegistryKeyName, RegistryValueName, installationInfo.ToString());
        }

        /// <summary> Deletes the stored registration under the given key, e.g. "HKEY_CURRENT_USER\Software\...". </summary>
        public void DeleteInstallationInfoFromRegistry(string key)
        {
            int i = key.IndexOf('\\');
            RegistryKey root = key.Substring(0, i) == "HKEY_LOCAL_MACHINE" ? Registry.LocalMachine : Registry.CurrentUser;
            using (RegistryKey rk = root.OpenSubKey(key.Substring(i + 1), true))
            {
                if (rk != null)
                    rk.DeleteValue(RegistryValueName, false);
            }
        }

        /// <summary> Days left of this machine's trial as the service reports them; null when it reports none. </summary>
        public int? GetTrialDaysLeft()
        {
            using (var service = new ValidationService())
            {
                string daysLeft = service.GetTrialDaysLeft(DeviceID, (int)EBInterface);
                return string.IsNullOrEmpty(daysLeft) ? (int?)null : Convert.ToInt32(daysLeft);
            }
        }

        public void UpdateInstallStatusUsingMAC(InstallStatus status)
        {
            using (var service = new ValidationService())
            {
                if (EBInterface == EBInterfaces.Default)
                    service.UpdateInstallMACStatus(DeviceID, status.ToString());
                else
                    service.UpdateInstallMACStatusEx(DeviceID, status.ToString(), (int)EBInterface);
            }
        }
    }
}
