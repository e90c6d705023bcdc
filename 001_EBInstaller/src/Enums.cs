namespace EBInstaller
{
    /// <summary>
    /// The product parts that are registered; the int value is field 11 of InstallationInfoEx and
    /// the trial service's interfaceSys.
    /// </summary>
    public enum EBInterfaces
    {
        Default,
        Database,
        OutlookAddin,
        Application,
        Punch,
        KioskPC,
        KioskCE,
        MobileOffline
    }

    /// <summary> How the registration validation succeeded. </summary>
    public enum SoftwareActivationResult
    {
        FullRegistered,
        ActiveTrial
    }

    /// <summary> Installation status reported to the trial service, as text. </summary>
    public enum InstallStatus
    {
        Uninstalled
    }
}
