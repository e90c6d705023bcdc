using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace HelperLibrary
{
    /// <summary>
    /// Turns WM_POWERBROADCAST into events. Messages arrive only after a handle is assigned or
    /// created, and setting changes arrive only for settings registered for that handle.
    /// </summary>
    public class PowerSettingNotification : NativeWindow
    {
        /// <summary>
        /// Power mode change
        /// </summary>
        public EventHandler<EventArgs<AdvPowerModes>> PowerModeChanged;
        /// <summary>
        /// These are public delegate fields, not events, so assigning with = replaces every earlier
        /// subscriber.
        /// </summary>
        public EventHandler<EventArgs<PowerSchema>> PowerSchemaChanged;
        public EventHandler<EventArgs<bool>> OnBattryChanged;

        /// <summary>
        /// A change has occurred in the power status of the computer, such as a transition to battery power
        /// </summary>
        public const int WM_POWERBROADCAST = 0x0218;
        /// <summary>
        /// Display setting change
        /// </summary>
        public const int WM_DISPLAYSETTING = 8318;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMQUERYSUSPEND = 0;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMQUERYSTANDBY = 1;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMQUERYSUSPENDFAILED = 2;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMQUERYSTANDBYFAILED = 3;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMSUSPEND = 4;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMSTANDBY = 5;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMRESUMECRITICAL = 6;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMRESUMESUSPEND = 7;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMRESUMESTANDBY = 8;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMBATTERYLOW = 9;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMPOWERSTATUSCHANGE = 10;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMOEMEVENT = 11;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_APMRESUMEAUTOMATIC = 18;
        /// <summary>
        /// Power Management Event: Just received an event.
        /// </summary>
        protected const int PBT_POWERSETTINGCHANGE = 0x8013;

        public static Guid GUID_BATTERY_PERCENTAGE_REMAINING = new Guid("A7AD8041-B45A-4CAE-87A3-EECBB468A9E1");
        public static Guid GUID_MONITOR_POWER_ON = new Guid(0x02731015, 0x4510, 0x4526, 0x99, 0xe6, 0xe5, 0xa1,
            0x7e, 0xbd, 0x1a, 0xea);
        public static Guid GUID_ACDC_POWER_SOURCE = new Guid(0x5d3e9a59, 0xe9D5, 0x4b00, 0xa6, 0xbd,
           0xff, 0x34, 0xff, 0x51, 0x65, 0x48);

        /// <summary>
        /// The payload of this setting is a scheme GUID, which is matched against the three below.
        /// </summary>
        public static Guid GUID_POWERSCHEME_PERSONALITY = new Guid(0x245d8541, 0x3943, 0x4422, 0xb0, 0x25,
            0x13, 0xa7, 0x84, 0xf6, 0x79, 0xb7);
        public static Guid GUID_MAX_POWER_SAVINGS = new Guid(0xa1841308, 0x3541, 0x4fab, 0xbc, 0x81,
            0xf7, 0x15, 0x56, 0xf2, 0x0b, 0x4a);
        public static Guid GUID_MIN_POWER_SAVINGS = new Guid(0x8c5e7fda, 0xe8bf, 0x4a96, 0x9a, 0x85,
            0xa6, 0xe2, 0x3a, 0x8c, 0x63, 0x5c);
        public static Guid GUID_TYPICAL_POWER_SAVINGS = new Guid(0x381b4222, 0xf694, 0x41f0, 0x96, 0x85,
            0xff, 0x5b, 0xb2, 0x60, 0xdf, 0x2e);
        /// <summary>
        /// Receives notifications that are specific to the type of device
        /// specified by the DBCC_DEVICETYPE member of the structure
        /// pointed to by the lParam parameter. The hRecipient parameter must be
        /// a window handle.
        /// </summary>
        public const int DEVICE_NOTIFY_WINDOW_HANDLE = 0x00000000;

        /// <summary>
        /// Receives notifications that are specific to the type of device specified
        /// by the DBCC_DEVICETYPE member of the structure pointed to by the lParam
        /// parameter. The hRecipient parameter must be a service status handler 
        /// handle.
        /// </summary>
        public const int DEVICE_NOTIFY_SERVICE_HANDLE = 0x00000001;

        protected override void WndProc(ref Message m)
        {
            try
            {
                switch (m.Msg)
                {
                    case WM_POWERBROADCAST:
                        // Only PBT_POWERSETTINGCHANGE carries a POWERBROADCAST_SETTING in LParam.
                        // Every other WParam value is treated as an APM event code.
                        if (m.WParam.ToInt32() == PBT_POWERSETTINGCHANGE)
                        {
                            OnPowerSettingChanged(ref m);
                        }
                        else
                        {
                            OnPowerModeChanged(ref m);
                        }
                        break;
                    // Matched but ignored; the message still reaches base.WndProc.
                    case WM_DISPLAYSETTING:
                        {
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Handler exceptions are traced and swallowed so that message processing
                // continues.
                System.Diagnostics.Trace.WriteLine(ExceptionEx.ToStringRecursive(ex));
            }
            // Runs for every message, including handled and failed ones, so default processing is
            // kept.
            base.WndProc(ref m);
        } 

        protected virtual void OnPowerSettingChanged(ref Message m)
        {
            // LParam points to the setting header, with DataLength bytes of data directly after
            // it.
            POWERBROADCAST_SETTING ps = (POWERBROADCAST_SETTING)
               Marshal.PtrToStructure(m.LParam,
               typeof(POWERBROADCAST_SETTING));

            // The data begins at the Data field, right after PowerSetting and DataLength.
            IntPtr pData = IntPtr.Add(m.LParam,
               Marshal.OffsetOf(typeof(POWERBROADCAST_SETTING), "Data").ToInt32());

            // The length checks guard the reads below: a scheme change must carry exactly one
            // GUID, and a source change exactly one int.
            if (ps.PowerSetting == GUID_POWERSCHEME_PERSONALITY &&
                ps.DataLength == Marshal.SizeOf(typeof(Guid)))
            {
                PowerSchema PowerSchema;
                Guid PowerSchemaID = (Guid)Marshal.PtrToStructure(pData,
                    typeof(Guid));
                if (PowerSchemaID == GUID_MAX_POWER_SAVINGS)
                {
                    PowerSchema = PowerSchema.Savings;
                }
                else if (PowerSchemaID == GUID_MIN_POWER_SAVINGS)
                {
                    PowerSchema = PowerSchema.Performance;
                }
                else if (PowerSchemaID == GUID_TYPICAL_POWER_SAVINGS)
                {
                    PowerSchema = PowerSchema.Normal;
                }
                else
                {
                    // Unrecognised scheme IDs are reported as Normal.
                    PowerSchema = PowerSchema.Normal;
                }

                if (PowerSchemaChanged != null)
                {
                    PowerSchemaChanged(this, new EventArgs<PowerSchema>(PowerSchema));
                }
            }
            else  if (ps.PowerSetting == GUID_ACDC_POWER_SOURCE &&
                ps.DataLength == Marshal.SizeOf(typeof(int)))
            {
                // Any non-zero value raises true and zero raises false.
                bool value = (int)Marshal.PtrToStructure(pData,
                    typeof(int)) != 0;
                if (OnBattryChanged != null)
                {
                    OnBattryChanged(this, new EventArgs<bool>(value));
                }
            }
        }

        protected virtual void OnPowerModeChanged(ref Message m)
        {
            int ApmEvent = (int)m.WParam;
            // Codes 0 through 18 pass, including 12 to 17, which have no constant here. Each code
            // is cast to AdvPowerModes by number, so 10 becomes (AdvPowerModes)10.
            if (ApmEvent >= PBT_APMQUERYSUSPEND && ApmEvent <= PBT_APMRESUMEAUTOMATIC)
            {
                AdvPowerModes advPowerMode = (AdvPowerModes)ApmEvent;
                if (PowerModeChanged != null)
                {
                    PowerModeChanged(this, new EventArgs<AdvPowerModes>(advPowerMode));
                }
            }
        }
    }
}
