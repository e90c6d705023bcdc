/*
 * Decides whether the installed product may run, and removes its registration.
 * ValidateRegistration accepts stored installation info from the session only when its DeviceID
 * matches the session's current one. Otherwise it asks the session for the trial days left. When
 * neither check passes, it either shows a registration form and then checks once more without
 * dialogs, or it throws. RemoveRegistration deletes the stored registry entry and reports the
 * uninstalled status by MAC, retrying under the user's control when either step fails.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

using HelperLibrary;

namespace EBInstaller
{
    public static class SoftwareActivation
    {
        /// <summary>
        /// Gives the display name used in dialog titles and exception messages. Both kiosk values
        /// share one name, and any value not listed gives an empty string.
        /// </summary>
        public static string ApplicationName(EBInterfaces ebInterface)
        {
            switch (ebInterface)
            {
                case EBInterfaces.Default:
                    return "Intranet Installer";
                case EBInterfaces.OutlookAddin:
                    return "EvtaRio Outlook Add-in";
                case EBInterfaces.Application:
                    return "EvtaRio Application";
                case EBInterfaces.Punch:
                    return "EvtaRio Punch";
                case EBInterfaces.KioskPC:
                case EBInterfaces.KioskCE:
                    return "EB Kiosk";
                case EBInterfaces.MobileOffline:
                    return "EB Offline";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Returns FullRegistered or ActiveTrial; every other outcome, including a cancelled form,
        /// ends in an exception. The recursive call passes showDialogs as false, so one call shows
        /// at most one form.
        /// </summary>
        public static SoftwareActivationResult ValidateRegistration(InstallationSession iSess, Version currVer, bool showDialogs)
        {
            InstallationInfo installationInfo = null;
            int? trialDaysLeft = null;
            string appName = ApplicationName(iSess.EBInterface);

            // Verify the registration or the valid trial period
            try
            {
                // If the registration info search is successful, then the application is registered.
                installationInfo = iSess.GetRegistryInstallationInfo();
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.PrintExceptionRec());
                // If the stored entry cannot be read, its registry key is deleted and the check
                // falls through to the trial path.
                iSess.DeleteInstallationInfoFromRegistry("HKEY_CURRENT_USER\\Software\\Sytaria\\EvtaRioOffline");
            }

            // The offline registration is only valid on the same machine. If the application is transferred to a
            // different machine, the DeviceID on the old machine is different from the one on the new machine.
            if (installationInfo != null && installationInfo.DeviceID == iSess.DeviceID)
                return SoftwareActivationResult.FullRegistered;

            // This is logged on every failed registration check, including when no info was found,
            // in which case the registry DeviceID prints as empty.
            Trace.WriteLine("Registration validation found that DeviceID has changed.");
            Trace.WriteLine("Device ID in registry key: " + (installationInfo != null ? installationInfo.DeviceID : null) + 
                ". Current DeviceID: " + (iSess != null ? iSess.DeviceID : null));

            // If not, then test to see if it is still in trial period
            try
            {
                trialDaysLeft = iSess.GetTrialDaysLeft();

                // A null or zero count falls through. For example, 3 returns ActiveTrial, while 0
                // goes on to the dialog or the exception.
                if (trialDaysLeft.HasValue && trialDaysLeft > 0)
                    return SoftwareActivationResult.ActiveTrial;
            }
            catch (Exception ex)
            {
                // A failed trial lookup leaves trialDaysLeft null, so the error path below reports
                // "not registered" rather than "expired".
                Trace.WriteLine(ex.PrintExceptionRec());
            }

            // No, the trial period is expired.
            if (showDialogs)
            {
                var dr = FormTrial.ShowForm(appName + " registration", iSess, currVer, trialDaysLeft);

                // Abort the installation when the registration is canceled.
                if (DialogResult.Cancel == dr)
                    throw new Exception(appName + " registration is canceled.");

                // This runs again without dialogs, so if the form neither registered the product
                // nor left an active trial, the call throws instead of reopening the form.
                return ValidateRegistration(iSess, currVer, false);
            }
            else
            {
                // Check whether this is an expired trial or not registered
                if (trialDaysLeft.HasValue && trialDaysLeft <= 0)
                    throw new Exception(appName + " trial is expired.");
                else
                    throw new Exception(appName + " is not registered.");
            }
        }

        /// <summary>
        /// Loops until both calls succeed, or until the user chooses Ignore or Abort. Without
        /// dialogs, the first failure is rethrown unchanged.
        /// </summary>
        public static void RemoveRegistration(InstallationSession iSess, bool showDialogs)
        {
            string appName = SoftwareActivation.ApplicationName(iSess.EBInterface);

            while (true)
            {
                try
                {
                    // A retry repeats both calls, including the registry deletion, even when only
                    // the status update failed.
                    iSess.DeleteInstallationInfoFromRegistry("HKEY_CURRENT_USER\\Software\\Sytaria\\EvtaRioOffline");
                    iSess.UpdateInstallStatusUsingMAC(InstallStatus.Uninstalled);
                }
                catch (Exception ex)
                {
                    Trace.WriteLine(ex.PrintExceptionRec());

                    if (showDialogs)
                    {
                        DialogResult dr = MessageBox.Show(string.Format("Failed to unregister the {2}, {0}.{1}Would you like to try again?",
                            ex.Message, Environment.NewLine, appName), appName + " Registration", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Error);

                        // Retry runs the loop again, Ignore leaves the loop with the failure
                        // unresolved, and Abort throws CanceledException to the caller.
                        if (dr == DialogResult.Retry)
                            continue;
                        else if (dr == DialogResult.Ignore)
                            break;
                        else if (dr == DialogResult.Abort)
                            throw new CanceledException(string.Format("Removing {0} registration is canceled.", appName));
                    }
                    else
                        throw;
                    continue;
                }
                // Reached only after both calls succeed or the user chooses Ignore.
                break;
            }
        }
    }
}
