using System;
using System.Linq;
using Microsoft.Win32;
using Xunit;

using EBInstaller;
using TrialServiceStub;
using Settings = EBInstaller.Properties.Settings;

namespace Tests.EBInstaller
{
    /// <summary> The registration check against the trial-service stand-in; uses Mono's registry. </summary>
    [Collection("Registry")]
    public class SoftwareActivationTests : IDisposable
    {
        const string UrlSetting = "EBInstaller_TrialWebService_ValidationService";
        const string RegistrationKey = "HKEY_CURRENT_USER\\Software\\Sytaria\\EvtaRioOffline";

        /// <summary>
        /// Saved so Dispose can restore the setting that the constructor overwrites.
        /// </summary>
        readonly string oldUrl = Settings.Default.EBInstaller_TrialWebService_ValidationService;
        /// <summary>
        /// Dispose deletes Software\Sytaria only when it was absent before the test, so a key
        /// already on the machine is left alone.
        /// </summary>
        readonly bool keyExisted = Registry.CurrentUser.OpenSubKey("Software\\Sytaria") != null;
        readonly TrialService service = TrialService.OnFreePort();
        readonly InstallationSession iSess = new InstallationSession(EBInterfaces.MobileOffline);

        public SoftwareActivationTests()
        {
            Settings.Default[UrlSetting] = service.Url;
        }

        public void Dispose()
        {
            service.Dispose();
            Settings.Default[UrlSetting] = oldUrl;
            if (!keyExisted)
                Registry.CurrentUser.DeleteSubKeyTree("Software\\Sytaria", false);
        }

        [Theory]
        [InlineData(true, "EB Offline trial is expired.")]
        [InlineData(false, "EB Offline is not registered.")]
        public void ValidateRegistration_WithoutDialogs_Refuses(bool serviceRunning, string message)
        {
            if (!serviceRunning)
                service.Dispose();

            // Assert.Throws matches the exact type, so a subclass of Exception would fail here.
            var ex = Assert.Throws<Exception>(() => SoftwareActivation.ValidateRegistration(iSess, new Version(1, 0), false));

            Assert.Equal(message, ex.Message);
        }

        [Fact]
        public void ValidateRegistration_CorruptStoredRegistration_IsDeleted()
        {
            // The second pipe-separated field should be a number, as 12 in the round-trip test
            // below. A stored value that breaks this is expected to be deleted even though
            // validation still throws.
            Registry.SetValue(RegistrationKey, "InstallationInfo", "KEY|not a number|Org");

            Assert.Throws<Exception>(() => SoftwareActivation.ValidateRegistration(iSess, new Version(1, 0), false));

            Assert.Null(iSess.GetRegistryInstallationInfo());
        }

        [Theory]
        [InlineData(EBInterfaces.Default, "UpdateInstallMACStatus", "")]
        [InlineData(EBInterfaces.Punch, "UpdateInstallMACStatusEx", " 4")]
        public void RemoveRegistration_DeletesItAndReportsUninstalled(EBInterfaces ebInterface, string operation, string interfaceSys)
        {
            iSess.EBInterface = ebInterface;
            iSess.SetRegistryInstallationInfo(new InstallationInfoEx { RegistrationCode = "KEY", DeviceID = "another device" });

            SoftwareActivation.RemoveRegistration(iSess, false);

            Assert.Null(iSess.GetRegistryInstallationInfo());
            // The one recorded update must hold the operation, the session's own device ID rather
            // than the stored "another device", and "Uninstalled". Only the Ex operation adds the
            // interface number, so Punch gives "UpdateInstallMACStatusEx <id> Uninstalled 4".
            Assert.Equal(operation + " " + iSess.DeviceID + " Uninstalled" + interfaceSys, string.Join(" ", service.StatusUpdates.Single()));
        }
    }

    public class InstallationInfoTests
    {
        [Fact]
        public void InstallationInfoEx_TextRoundTrip()
        {
            var info = new InstallationInfoEx(new InstallationInfo { RegistrationCode = "KEY", OrganizationSys = 12, OrganizationName = "Org", IsUpgrade = true,
                EBVersion = new Version(2, 1, 0, 5), ComputerName = "PC", DeviceID = "00155D012A3B", WindowsKey = "W", OSVersion = "OS", UserName = "U",
                InstallationHistorySys = 99 }, EBInterfaces.KioskCE);

            var back = new InstallationInfoEx(info.ToString());

            Assert.Equal("KEY|12|Org|11|2.1.0.5|PC|00155D012A3B|W|OS|U|99|6", back.ToString());
            // The expected text fixes field order and separators, and parsing it back must keep
            // the interface, the upgrade flag and the history number.
            Assert.Equal(EBInterfaces.KioskCE, back.EBInterface);
            Assert.True(back.IsUpgrade);
            Assert.Equal(99, back.InstallationHistorySys);

            // A registration without a version (nothing set) still round-trips.
            var empty = new InstallationInfoEx(new InstallationInfo());
            Assert.Null(empty.EBVersion);
            Assert.Equal(EBInterfaces.Database, empty.EBInterface);
        }
    }
}
