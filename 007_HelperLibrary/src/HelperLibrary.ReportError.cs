/*
 * Bit flags that select which info sections an error report includes; All ORs the six bits into
 * 0x3F, which is 63.
 */
namespace HelperLibrary
{
    public enum ReportErrorMode
    {
        None = 0,
        SystemInfo = 1,
        NetworkInfo = 2,
        ApplicationInfo = 4,
        EnvironmentInfo = 8,
        ModuleInfo = 16, // 0x00000010
        ProcessInfo = 32, // 0x00000020
        All = SystemInfo | NetworkInfo | ApplicationInfo | EnvironmentInfo | ModuleInfo | ProcessInfo, // 0x0000003F
    }
}
