/*
 * Exposes application settings as static properties, each reading and writing one named value
 * under a single per-user registry key. Every getter goes through GetRegistryValue, which falls
 * back to a caller-supplied default, and then turns the raw object into the property type with
 * Convert, Guid or Json.NET. Setters hand new values to SetRegistryValue, and most of them first
 * read the current value and write only when it differs. The two password properties pass
 * isEncrypted, so writes are encrypted and byte-array reads are decrypted through one shared
 * DAEncryption instance. Nullable properties remove their value through DeleteRegistryValue when
 * set to null. Nothing is cached, so each get reads the registry again.
 */
using System;
using GlobalLibrary;
using Microsoft.Win32;
using System.Configuration;
using System.Diagnostics;
using System.Security.Cryptography;
using Newtonsoft.Json;
using HelperLibrary;

namespace JalvoBex
{
    public static class DASettings
    {
        #region Private Members
        /// <summary>
        /// One instance serves every encrypted read and write, so values written by
        /// SetRegistryValue are decrypted with the same key and IV in GetRegistryValue.
        /// </summary>
        private static DAEncryption enc = new DAEncryption();
        /// <summary>
        /// Full path including the hive name, the form Registry.GetValue and Registry.SetValue
        /// take. It is the default root for both, and the nullable setters strip the hive prefix
        /// from it to get a path relative to Registry.CurrentUser.
        /// </summary>
        private const string EBRegistryKey = "HKEY_CURRENT_USER\\Software\\Sytaria\\EvtaRioOffline";
        private const string CommonStartupKey = "Software\\Microsoft\\Windows\\CurrentVersion\\Run";
        private const string LMStartupKey = "HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Windows\\CurrentVersion\\Run";
        private const string CUStartupKey = "HKEY_LOCAL_MACHINE\\Software\\Microsoft\\Windows\\CurrentVersion\\Run";
        #endregion

        /// <summary>
        /// Stored as plain text. Convert.ToString turns a missing value into an empty string, and
        /// the setter compares against the current stored value, so an unchanged assignment writes
        /// nothing.
        /// </summary>
        public static string AdminUserName
        {
            get { return Convert.ToString(GetRegistryValue("AdminUserName")); }
            set { if (AdminUserName != value) SetRegistryValue("AdminUserName", value); }
        }

        /// <summary>
        /// Both sides pass isEncrypted. The setter stores the Encrypt result. The getter decrypts
        /// only when the stored value comes back as a byte array and otherwise returns it
        /// unchanged.
        /// </summary>
        public static string AdminPassword
        {
            get { return Convert.ToString(GetRegistryValue("AdminPassword", isEncrypted: true)); }
            set { if (AdminPassword != value) SetRegistryValue("AdminPassword", value, isEncrypted: true); }
        }

        public static string WebServiceAddress
        {
            get { return Convert.ToString(GetRegistryValue("WebServiceAddress")); }
            set { if (WebServiceAddress != value) SetRegistryValue("WebServiceAddress", value); }
        }
        
        /// <summary>
        /// Stored as DateTime ticks. Registry.SetValue writes a long as its string form, so reads
        /// normally succeed in the long.TryParse branch.
        /// </summary>
        public static DateTime? LastSynchDate
        {
            get
            {
                DateTime value;
                var settingValue = GetRegistryValue("LastSynchDate");
                // Branch order matters: any numeric string is taken as ticks before
                // DateTime.TryParse sees it, so a stored "5" becomes 5 ticks, not a parsed date. A
                // non-numeric string goes to DateTime.TryParse, and anything that matches no
                // branch yields null.
                if (settingValue == null)
                    return null;
                else if ((long.TryParse(settingValue.ToString(), out long valueTicks)))
                    return new DateTime(valueTicks);
                else if (settingValue is string && DateTime.TryParse((string)settingValue, out value))
                    return value;
                else if (settingValue is long)
                    return new DateTime((long)settingValue);
                return null;
            }
            set
            {
                // The setter compares with the current stored date first. Assigning null deletes
                // the value instead of writing an empty one, so the getter reads null again.
                if (LastSynchDate != value)
                {
                    // The Substring drops the hive name and its backslash, so
                    // "HKEY_CURRENT_USER\A\B" becomes "A\B", the path relative to
                    // Registry.CurrentUser that DeleteRegistryValue opens.
                    if (value == null)
                        DeleteRegistryValue("LastSynchDate", Registry.CurrentUser, EBRegistryKey.Substring(EBRegistryKey.IndexOf('\\') + 1));
                    else
                        SetRegistryValue("LastSynchDate", value.Value.Ticks);
                }
            }
        }
        
        /// <summary>
        /// A missing value reads as 0. If the read throws, GetRegistryValue returns null, which
        /// Convert.ToInt32 also turns into 0.
        /// </summary>
        public static int OrganizationSys
        {
            get { return Convert.ToInt32(GetRegistryValue("OrganizationSys", 0)); }
            set { if (OrganizationSys != value) SetRegistryValue("OrganizationSys", value); }
        }

        public static int UserSys
        {
            get { return Convert.ToInt32(GetRegistryValue("UserSys", 0)); }
            set { if (UserSys != value) SetRegistryValue("UserSys", value); }
        }

        /// <summary>
        /// Unlike the plain int settings, a missing value maps to null instead of a default. A set
        /// value is written as an Int32, which Registry.SetValue stores as a DWORD.
        /// </summary>
        public static int? ServerTimeZoneOffSet
        {
            get
            {
                var value = GetRegistryValue("ServerTimeZoneOffSet");
                return value == null ? (int?)null : Convert.ToInt32(value);
            }
            set
            {
                // Assigning null deletes the value through the same hive-stripped path as
                // LastSynchDate, and assigning the current value writes nothing.
                if (ServerTimeZoneOffSet != value)
                {
                    if (value == null)
                        DeleteRegistryValue("ServerTimeZoneOffSet", Registry.CurrentUser, EBRegistryKey.Substring(EBRegistryKey.IndexOf('\\') + 1));
                    else
                        SetRegistryValue("ServerTimeZoneOffSet", value.Value);
                }
            }
        }
        
        public static string LocalDBVersion
        {
            get { return Convert.ToString(GetRegistryValue("LocalDBVersion")); }
            set { if (LocalDBVersion != value) SetRegistryValue("LocalDBVersion", value); }
        }
        
        /// <summary>
        /// Kept in minutes. Its only use here is as the fallback for AutoSynchPeriodInSeconds.
        /// </summary>
        private static int AutoSynchPeriod
        {
            get { return Convert.ToInt32(GetRegistryValue("AutoSynchPeriod", 5)); }
            set { if (AutoSynchPeriod != value) SetRegistryValue("AutoSynchPeriod", value); }
        }

        /// <summary>
        /// With no seconds value stored, the default is AutoSynchPeriod times 60: with no minutes
        /// value either that is 5 * 60 = 300, and a stored minutes value of 2 gives 120. The
        /// minutes value is read on every get, even when seconds are stored, because the default
        /// argument is evaluated before the lookup.
        /// </summary>
        public static int AutoSynchPeriodInSeconds
        {
            get { return Convert.ToInt32(GetRegistryValue("AutoSynchPeriodInSeconds", AutoSynchPeriod * 60)); }
            set { if (AutoSynchPeriodInSeconds != value) SetRegistryValue("AutoSynchPeriodInSeconds", value); }
        }

        public static int NumOfColumnsInMiniView
        {
            get { return Convert.ToInt32(GetRegistryValue("NumOfColumnsInMiniView", 2)); }
            set { if (NumOfColumnsInMiniView != value) SetRegistryValue("NumOfColumnsInMiniView", value); }
        }

        /// <summary>
        /// The registry value name differs from the property name: it is StatusBoardRowFontSize,
        /// and existing stored data depends on that name.
        /// </summary>
        public static int StatusBoardFontSize
        {
            get { return Convert.ToInt32(GetRegistryValue("StatusBoardRowFontSize", 28)); }
            set { if (StatusBoardFontSize != value) SetRegistryValue("StatusBoardRowFontSize", value); }
        }

        public static int ConnectionCheckPeriod
        {
            get { return Convert.ToInt32(GetRegistryValue("ConnectionCheckPeriod", 3)); }
            set { if (ConnectionCheckPeriod != value) SetRegistryValue("ConnectionCheckPeriod", value); }
        }

        /// <summary>
        /// Stored under UseAutoSynch. Registry.SetValue writes a bool as the string "True" or
        /// "False", which Convert.ToBoolean parses back, and a missing value gives the true
        /// default.
        /// </summary>
        public static bool EnableAutoSynch
        {
            get { return Convert.ToBoolean(GetRegistryValue("UseAutoSynch", true)); }
            set { if (EnableAutoSynch != value) SetRegistryValue("UseAutoSynch", value); }
        }
                
        /// <summary>
        /// Stored under EnableAutoUpgrade, not the property name.
        /// </summary>
        public static bool EnableAutoUpdate
        {
            get { return Convert.ToBoolean(GetRegistryValue("EnableAutoUpgrade", false)); }
            set { if (EnableAutoUpdate != value) SetRegistryValue("EnableAutoUpgrade", value); }
        }
        
        /// <summary>
        /// The default of 30000 milliseconds is 30 seconds.
        /// </summary>
        public static int AutoUpdateInactivityTimeInMilliseconds
        {
            get { return Convert.ToInt32(GetRegistryValue("AutoUpdateInactivityTimeInMilliseconds", 30000)); }
            set { if (AutoUpdateInactivityTimeInMilliseconds != value) SetRegistryValue("AutoUpdateInactivityTimeInMilliseconds", value); }
        }
        
        public static bool Disconnected
        {
            get { return Convert.ToBoolean(GetRegistryValue("Disconnected", false)); }
            set { if (Disconnected != value) SetRegistryValue("Disconnected", value); }
        }

        public static bool EnableTouchScreenKeyboard
        {
            get { return Convert.ToBoolean(GetRegistryValue("EnableTouchScreenKeyboard", true)); }
            set { if (EnableTouchScreenKeyboard != value) SetRegistryValue("EnableTouchScreenKeyboard", value); }
        }

        public static bool MiniView
        {
            get { return Convert.ToBoolean(GetRegistryValue("MiniView", false)); }
            set { if (MiniView != value) SetRegistryValue("MiniView", value); }
        }

        public static bool HealthCare
        {
            get { return Convert.ToBoolean(GetRegistryValue("HealthCare", false)); }
            set { if (HealthCare != value) SetRegistryValue("HealthCare", value); }
        }

        public static bool ShowTitleBar
        {
            get { return Convert.ToBoolean(GetRegistryValue("ShowTitleBar", true)); }
            set { if (ShowTitleBar != value) SetRegistryValue("ShowTitleBar", value); }
        }

        /// <summary>
        /// Stored under RollCallStartPromptUser.
        /// </summary>
        public static bool PromptUserOnRollCallStartUp
        {
            get { return Convert.ToBoolean(GetRegistryValue("RollCallStartPromptUser", false)); }
            set { if (PromptUserOnRollCallStartUp != value) SetRegistryValue("RollCallStartPromptUser", value); }
        }

        public static bool SetGroupTo
        {
            get { return Convert.ToBoolean(GetRegistryValue("SetGroupTo", false)); }
            set { if (SetGroupTo != value) SetRegistryValue("SetGroupTo", value); }
        }

        public static bool SetLocationTo
        {
            get { return Convert.ToBoolean(GetRegistryValue("SetLocationTo", false)); }
            set { if (SetLocationTo != value) SetRegistryValue("SetLocationTo", value); }
        }

        public static int SetGroupToGroupSys
        {
            get { return Convert.ToInt32(GetRegistryValue("SetGroupToGroupSys", 0)); }
            set { if (SetGroupToGroupSys != value) SetRegistryValue("SetGroupToGroupSys", value); }
        }

        public static int SetLocationToLocationSys
        {
            get { return Convert.ToInt32(GetRegistryValue("SetLocationToLocationSys", 0)); }
            set { if (SetLocationToLocationSys != value) SetRegistryValue("SetLocationToLocationSys", value); }
        }

        public static bool ShowGuests
        {
            get { return Convert.ToBoolean(GetRegistryValue("ShowGuests", true)); }
            set { if (ShowGuests != value) SetRegistryValue("ShowGuests", value); }
        }
        
        /// <summary>
        /// Defaults to true when no value is stored. A failed read still yields false, because
        /// GetRegistryValue then returns null rather than the default.
        /// </summary>
        public static bool EnableLog
        {
            get { return Convert.ToBoolean(GetRegistryValue("EnableLog", true)); }
            set { if (EnableLog != value) SetRegistryValue("EnableLog", value); }
        }

        public static bool EnableHPTabletCardReader
        {
            get { return Convert.ToBoolean(GetRegistryValue("EnableHPTabletCardReader", false)); }
            set { if (EnableHPTabletCardReader != value) SetRegistryValue("EnableHPTabletCardReader", value); }
        }

        public static bool RemoveLeadingDigits
        {
            get { return Convert.ToBoolean(GetRegistryValue("RemoveLeadingDigits", false)); }
            set { if (RemoveLeadingDigits != value) SetRegistryValue("RemoveLeadingDigits", value); }
        }

        /// <summary>
        /// Stored as text. An empty or whitespace string means no profile and yields null. Any
        /// other text is parsed with new Guid, which throws FormatException on malformed input. The
        /// value is read from the registry twice per get.
        /// </summary>
        public static Guid? DefaultRollCallProfile
        {
            get { return string.IsNullOrWhiteSpace(Convert.ToString(GetRegistryValue("DefaultRollConfig"))) ? (Guid?)null : new Guid(Convert.ToString(GetRegistryValue("DefaultRollConfig"))); }
            set
            {
                // Guid.Empty is normalized to null, and null is stored as an empty string instead
                // of being deleted. Both therefore read back as null, and assigning either over a
                // null setting writes nothing.
                if (value == Guid.Empty) { value = null; }
                if (DefaultRollCallProfile != value) SetRegistryValue("DefaultRollConfig", value == null ? "" : value.ToString());
            }
        }

        /// <summary>
        /// Same storage and normalization rules as DefaultRollCallProfile, under its own value
        /// name.
        /// </summary>
        public static Guid? LastUsedRollCallProfile
        {
            get { return string.IsNullOrWhiteSpace(Convert.ToString(GetRegistryValue("LastUsedRollCallProfile"))) ? (Guid?)null : new Guid(Convert.ToString(GetRegistryValue("LastUsedRollCallProfile"))); }
            set
            {
                if (value == Guid.Empty) { value = null; }
                if (LastUsedRollCallProfile != value) SetRegistryValue("LastUsedRollCallProfile", value == null ? "" : value.ToString());
            }
        }
        
        public static bool RollCallHideMustered
        {
            get { return Convert.ToBoolean(GetRegistryValue("RollCallHideMustered", false)); }
            set { if (RollCallHideMustered != value) SetRegistryValue("RollCallHideMustered", value); }
        }

        public static bool RollCallGroupByMustered
        {
            get { return Convert.ToBoolean(GetRegistryValue("RollCallGroupByMustered", false)); }
            set { if (RollCallGroupByMustered != value) SetRegistryValue("RollCallGroupByMustered", value); }
        }
        #region Status Board
        public static bool ShowStatusColor
        {
            get { return Convert.ToBoolean(GetRegistryValue("ShowStatusColor", true)); }
            set { if (ShowStatusColor != value) SetRegistryValue("ShowStatusColor", value); }
        }
        #endregion

        #region Settings page
        public static bool RequireSettingsAdminPassword
        {
            get { return Convert.ToBoolean(GetRegistryValue("RequireSettingsAdminPassword", true)); }
            set { if (RequireSettingsAdminPassword != value) SetRegistryValue("RequireSettingsAdminPassword", value); }
        }
        
        /// <summary>
        /// Encrypted like AdminPassword; the positional true on both sides is isEncrypted. When
        /// nothing is stored, the default string comes back unchanged, because only byte arrays are
        /// decrypted.
        /// </summary>
        public static string SettingsAdminPassword
        {
            get { return Convert.ToString(GetRegistryValue("SettingsAdminPassword", "<default-settings-password>", true)); }
            set { if (SettingsAdminPassword != value) SetRegistryValue("SettingsAdminPassword", value, true); }
        }

        public static bool ValidateUserLoginAgainstUserPINOnly
        {
            get { return Convert.ToBoolean(GetRegistryValue("ValidateUserLoginAgainstUserPINOnly", false)); }
            set { if (ValidateUserLoginAgainstUserPINOnly != value) SetRegistryValue("ValidateUserLoginAgainstUserPINOnly", value); }
        }
        #endregion

        #region IO Boards
        /// <summary>
        /// Port name text, and an empty string when unset.
        /// </summary>
        public static string Com1Port
        {
            get { return Convert.ToString(GetRegistryValue("Com1Port", "")); }
            set { if (Com1Port != value) SetRegistryValue("Com1Port", value); }
        }

        public static string Com1HID
        {
            get { return Convert.ToString(GetRegistryValue("Com1HID", "")); }
            set { if (Com1HID != value) SetRegistryValue("Com1HID", value); }
        }

        /// <summary>
        /// Stored as an int. Any stored number that is not a defined ComOptions member reads as
        /// ComOptions.None, so the getter never returns an undefined enum value.
        /// </summary>
        public static ComOptions Com1Option
        {
            get { var option = Convert.ToInt32(GetRegistryValue("Com1Option", (int)ComOptions.None)); return Enum.IsDefined(typeof(ComOptions), option) ? (ComOptions)option : ComOptions.None; }
            set { if (Com1Option != value) SetRegistryValue("Com1Option", (int)value); }
        }

        /// <summary>
        /// Reads 0 when no baud rate is stored.
        /// </summary>
        public static int Com1Baud
        {
            get { return Convert.ToInt32(GetRegistryValue("Com1Baud", 0)); }
            set { if (Com1Baud != value) SetRegistryValue("Com1Baud", value); }
        }

        public static bool RelayEnableLockMessage
        {
            get { return Convert.ToBoolean(GetRegistryValue("RelayEnableLockMessage", false)); }
            set { if (RelayEnableLockMessage != value) SetRegistryValue("RelayEnableLockMessage", value); }
        }
        
        public static string RelayLockMessage
        {
            get { return Convert.ToString(GetRegistryValue("RelayLockMessage", "")); }
            set { if (RelayLockMessage != value) SetRegistryValue("RelayLockMessage", value); }
        }
        
        public static bool RelayLocked
        {
            get { return Convert.ToBoolean(GetRegistryValue("RelayLocked", false)); }
            set { if (RelayLocked != value) SetRegistryValue("RelayLocked", value); }
        }

        /// <summary>
        /// Stored under RelayDisableManualMustering.
        /// </summary>
        public static bool RelayDisableMustering
        {
            get { return Convert.ToBoolean(GetRegistryValue("RelayDisableManualMustering", false)); }
            set { if (RelayDisableMustering != value) SetRegistryValue("RelayDisableManualMustering", value); }
        }

        public static bool RelayDisableBadgeMustering
        {
            get { return Convert.ToBoolean(GetRegistryValue("RelayDisableBadgeMustering", false)); }
            set { if (RelayDisableBadgeMustering != value) SetRegistryValue("RelayDisableBadgeMustering", value); }
        }

        #region Com 2
        /// <summary>
        /// The Com 2 settings follow the Com 1 group, each with its own value name.
        /// </summary>
        public static string Com2Port
        {
            get { return Convert.ToString(GetRegistryValue("Com2Port", "")); }
            set { if (Com2Port != value) SetRegistryValue("Com2Port", value); }
        }

        public static string Com2HID
        {
            get { return Convert.ToString(GetRegistryValue("Com2HID", "")); }
            set { if (Com2HID != value) SetRegistryValue("Com2HID", value); }
        }
        
        public static ComOptions Com2Option
        {
            // Falls back to ComOptions.None for undefined stored numbers, the same way Com1Option
            // does.
            get { var option = Convert.ToInt32(GetRegistryValue("Com2Option", (int)ComOptions.None)); return Enum.IsDefined(typeof(ComOptions), option) ? (ComOptions)option : ComOptions.None; }
            set { if (Com2Option != value) SetRegistryValue("Com2Option", (int)value); }
        }

        public static int Com2Baud
        {
            get { return Convert.ToInt32(GetRegistryValue("Com2Baud", 0)); }
            set { if (Com2Baud != value) SetRegistryValue("Com2Baud", value); }
        }

        public static bool InputEnableLockMessage
        {
            get { return Convert.ToBoolean(GetRegistryValue("InputEnableLockMessage", false)); }
            set { if (InputEnableLockMessage != value) SetRegistryValue("InputEnableLockMessage", value); }
        }
        
        public static string InputLockMessage
        {
            get { return Convert.ToString(GetRegistryValue("InputLockMessage", "")); }
            set { if (InputLockMessage != value) SetRegistryValue("InputLockMessage", value); }
        }
        
        public static bool InputLocked
        {
            get { return Convert.ToBoolean(GetRegistryValue("InputLocked", false)); }
            set { if (InputLocked != value) SetRegistryValue("InputLocked", value); }
        }

        public static bool InputDisableMustering
        {
            get { return Convert.ToBoolean(GetRegistryValue("InputDisableMustering", false)); }
            set { if (InputDisableMustering != value) SetRegistryValue("InputDisableMustering", value); }
        }

        public static bool InputDisableBadgeMustering
        {
            get { return Convert.ToBoolean(GetRegistryValue("InputDisableBadgeMustering", false)); }
            set { if (InputDisableBadgeMustering != value) SetRegistryValue("InputDisableBadgeMustering", value); }
        }
        #endregion Com 2
        #region Input
        /// <summary>
        /// The selection values default to -1 when unset.
        /// </summary>
        public static int InputSelectedModule
        {
            get { return Convert.ToInt32(GetRegistryValue("InputSelectedModule", -1)); }
            set { if (InputSelectedModule != value) SetRegistryValue("InputSelectedModule", value); }
        }

        public static int InputModuleSelectedInput
        {
            get { return Convert.ToInt32(GetRegistryValue("InputModuleSelectedInput", -1)); }
            set { if (InputModuleSelectedInput != value) SetRegistryValue("InputModuleSelectedInput", value); }
        }

        public static int InputSelectedPort
        {
            get { return Convert.ToInt32(GetRegistryValue("InputSelectedPort", -1)); }
            set { if (InputSelectedPort != value) SetRegistryValue("InputSelectedPort", value); }
        }

        /// <summary>
        /// The -1 default is not a string, so the as cast turns a missing value into null, while a
        /// stored string is returned as is.
        /// </summary>
        public static string InputSelectedDeviceName
        {
            get { return GetRegistryValue("InputSelectedDeviceName", -1) as string; }
            set { if (InputSelectedDeviceName != value) SetRegistryValue("InputSelectedDeviceName", value); }
        }

        public static string InputSelectedDeviceIpAddress
        {
            get { return GetRegistryValue("InputSelectedDeviceIpAddress", -1) as string; }
            set { if (InputSelectedDeviceIpAddress != value) SetRegistryValue("InputSelectedDeviceIpAddress", value); }
        }
        #endregion
        #endregion IO Boards

        #region Navigation

        public static bool ShowOpenKioskButton
        {
            get { return Convert.ToBoolean(GetRegistryValue("ShowOpenKioskButton", false)); }
            set { if (ShowOpenKioskButton != value) SetRegistryValue("ShowOpenKioskButton", value); }
        }

        #endregion

        #region Enable Batch Sync
        public static bool EnableBatchSync
        {
            get { return Convert.ToBoolean(GetRegistryValue("EnableBatchSync", false)); }
            set { if (EnableBatchSync != value) SetRegistryValue("EnableBatchSync", value); }
        }

        /// <summary>
        /// With a null default, a missing value reaches Convert.ToInt32 as null and reads as 0.
        /// </summary>
        public static int BatchSize
        {
            get { return Convert.ToInt32(GetRegistryValue("BatchSize", null)); }
            set { if (BatchSize != value) SetRegistryValue("BatchSize", value); }
        }

        #endregion

        #region Facial Recognition
        /// <summary>
        /// Stored as a JSON string, and a missing value returns null. The JSON is deserialized once
        /// as IntegrationSetting to read Type. When Type equals the literal checked below, the same
        /// JSON is deserialized again as IntegrationSettingSafr, so the fields of that type are
        /// filled. Other types return the first object.
        /// </summary>
        public static IntegrationSetting FacialRecognitionIntegration
        {
            get
            {
                string json = GetRegistryValue("FacialRecognitionIntegration", null) as string;
                if (json == null)
                    return null;
                var integration = JsonConvert.DeserializeObject<IntegrationSetting>(json);
                if(integration?.Type == "SAFR")
                {
                    var safrIntegration = JsonConvert.DeserializeObject<IntegrationSettingSafr>(json);
                    return safrIntegration;
                }
                return integration;
            }
            set
            {
                // Writes on every assignment without comparing. Json.NET serializes null as the
                // text "null", which the getter deserializes back to null.
                SetRegistryValue("FacialRecognitionIntegration", JsonConvert.SerializeObject(value));
            }
        }
        #endregion

        #region Snapshots
        /// <summary>
        /// The snapshot setters write on every assignment. Unset values reach Convert with a null
        /// default and read as 0 or false.
        /// </summary>
        public static int DefaultCamera
        {
            get { return Convert.ToInt32(GetRegistryValue("DefaultCamera", null)); }
            set { SetRegistryValue("DefaultCamera", value); }
        }
        public static bool RememberLastUsed
        {
            get { return Convert.ToBoolean(GetRegistryValue("RememberLastUsed", null)); }
            set { SetRegistryValue("RememberLastUsed", value); }
        }
        public static bool ShowCameraToggleInPip
        {
            get { return Convert.ToBoolean(GetRegistryValue("ShowCameraToggleInPip", null)); }
            set { SetRegistryValue("ShowCameraToggleInPip", value); }
        }
        #endregion

        #region Barcode Settings
        /// <summary>
        /// Stored as JSON, and a missing value returns null. Like FacialRecognitionIntegration, the
        /// setter writes without comparing.
        /// </summary>
        public static BarcodeSetting BarcodeSetting
        {
            get
            {
                string json = GetRegistryValue("BarcodeSetting", null) as string;
                if (json == null)
                    return null;
                return JsonConvert.DeserializeObject<BarcodeSetting>(json);
            }
            set
            {
                SetRegistryValue("BarcodeSetting", JsonConvert.SerializeObject(value));
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Reads one value from a full key path. A blank name or path returns the default without
        /// touching the registry. Registry.GetValue returns null when the key is missing and the
        /// default when only the value is missing, so both end as defaultValue. Encrypted values
        /// are decrypted only when read as byte[]. On any exception the error is traced and null is
        /// returned, not defaultValue, so the typed getters then get Convert's result for null: 0,
        /// false or an empty string.
        /// </summary>
        private static object GetRegistryValue(string settingName, object defaultValue = null, bool isEncrypted = false, string registryRoot = EBRegistryKey)
        {
            if (string.IsNullOrWhiteSpace(settingName) || string.IsNullOrWhiteSpace(registryRoot))
                return defaultValue;

            try
            {
                var value = Registry.GetValue(registryRoot, settingName, defaultValue);

                if (value == null)
                    return defaultValue;

                if (isEncrypted && value is byte[])
                    return enc.Decrypt((byte[])value);
                else
                    return value;
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[Get Registry Setting]: " + settingName + " - " + ex.ToStringRecursive());
                return null;
            }
        }

        /// <summary>
        /// Writes one value to a full key path, and Registry.SetValue creates the key if it is
        /// missing. A blank name or path throws ArgumentException. Encrypted values are converted
        /// to a string before Encrypt, and the trace line masks them. The registry type follows the
        /// runtime value: Int32 becomes a DWORD, byte[] becomes binary, and types such as long or
        /// bool are stored as their string form. A null value makes Registry.SetValue throw.
        /// </summary>
        private static void SetRegistryValue(string settingName, object value, bool isEncrypted = false, string registryRoot = EBRegistryKey)
        {
            if (string.IsNullOrWhiteSpace(settingName))
                throw new ArgumentException("Invalid setting name.");
            if (string.IsNullOrWhiteSpace(registryRoot))
                throw new ArgumentException("Invalid setting path.");

            if (isEncrypted && value != null)
                value = enc.Encrypt(Convert.ToString(value));
            Trace.WriteLine(string.Format("[DASettings]: saving {0}= {1}", settingName, isEncrypted ? "***********" : value));
            Registry.SetValue(registryRoot, settingName, value);
        }

        /// <summary>
        /// Unlike the other helpers, it takes a root RegistryKey and a path relative to that root.
        /// It opens the subkey writable and deletes the value only if it exists, so deleting an
        /// absent value does nothing.
        /// </summary>
        private static void DeleteRegistryValue(string settingName, RegistryKey rootKey, string registryKey)
        {
            if (string.IsNullOrWhiteSpace(settingName))
                throw new ArgumentException("Invalid setting name.");
            if (string.IsNullOrWhiteSpace(registryKey))
                throw new ArgumentException("Invalid setting path.");
            if (rootKey == null)
                throw new ArgumentException("Invalid setting root.");

            using (var userRegKey = rootKey.OpenSubKey(registryKey, true))
            {
                if (userRegKey.GetValue(settingName) != null)
                    userRegKey.DeleteValue(settingName);
            }

        }
        #endregion
    }

    /// <summary>
    /// DASettings.BarcodeSetting stores this as JSON in the registry, and fields missing from the
    /// JSON deserialize to false.
    /// </summary>
    public class BarcodeSetting
    {
        public bool RecognizePdf417 { get; set; }
        public bool RecognizeQR { get; set; }
    }
}
