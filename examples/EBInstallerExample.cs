/*
 * Exercises EBInstaller against a service built from the configured URL and disposed when Run
 * ends. It first writes an InstallationInfoEx to text and parses that text back. It then builds a
 * session and starts a Windows Forms timer, which answers the trial dialog that
 * ValidateRegistration opens. Last, it removes the registration and prints every status update the
 * service received.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using EBInstaller;
using TrialServiceStub;

namespace Examples
{
    /// <summary>
    /// EBInstaller against the trial-service stand-in (URL from App.config): an InstallationInfoEx
    /// round trip, the registration check with its dialog (a typed key is refused, then Cancel),
    /// and removing the registration.
    /// </summary>
    public static class EBInstallerExample
    {
        public static void Run(string[] args)
        {
            // The URL comes from the EBInstaller settings, so the service here and EBInstaller use
            // the same address.
            string url = EBInstaller.Properties.Settings.Default.EBInstaller_TrialWebService_ValidationService;
            using (var service = new TrialService(url))
            {
                Console.WriteLine("Trial service stand-in at " + url);

                var info = new InstallationInfoEx(new InstallationInfo { RegistrationCode = "ABCD-1234", OrganizationSys = 7, OrganizationName = "Example Org",
                    EBVersion = new Version(2, 1, 0, 5), ComputerName = Environment.MachineName, DeviceID = "00155D012A3B", UserName = "user" }, EBInterfaces.MobileOffline);
                // The printed text is parsed back below twice, once for its full string and once
                // for its EBInterface, so both lines show the round trip.
                string text = info.ToString();
                Console.WriteLine("InstallationInfoEx:    " + text);
                Console.WriteLine("read back:             " + new InstallationInfoEx(text) + " (EBInterface " + new InstallationInfoEx(text).EBInterface + ")");

                // The session uses the same interface as the info above, and ValidateRegistration
                // and RemoveRegistration both take it.
                var iSess = new InstallationSession(EBInterfaces.MobileOffline);
                Console.WriteLine("DeviceID: " + iSess.DeviceID);

                // Drives the trial dialog: types a key and registers, then cancels.
                var timer = new Timer { Interval = 1000 };
                // A Windows Forms timer ticks only while a message loop runs, here the loop that
                // shows the dialog inside ValidateRegistration. Each tick either acts on the open
                // FormTrial or, if there is none, waits for the next tick.
                timer.Tick += (s, e) =>
                {
                    Form form = Application.OpenForms.OfType<FormTrial>().FirstOrDefault();
                    if (form == null)
                        return;
                    TextBox key = form.Controls.OfType<TextBox>().First();
                    // An empty key box marks the first visit: print the dialog's title and first
                    // label, type a key, press the accept button, and print the label again to
                    // show the answer. On a later visit the box already holds text, so the timer
                    // stops and the dialog is cancelled.
                    if (key.Text.Length == 0)
                    {
                        Console.WriteLine("Dialog \"" + form.Text + "\": " + form.Controls.OfType<Label>().First().Text.Replace(Environment.NewLine, " "));
                        key.Text = "0000-0000-0000-0000";
                        form.AcceptButton.PerformClick();
                        Console.WriteLine("Key " + key.Text + " typed: " + form.Controls.OfType<Label>().First().Text.Replace(Environment.NewLine, " "));
                    }
                    else
                    {
                        timer.Stop();
                        form.CancelButton.PerformClick();
                    }
                };
                timer.Start();
                try
                {
                    // Any exception from the registration check, including one from the cancelled
                    // dialog, is printed rather than ending the example.
                    Console.WriteLine("ValidateRegistration: " + SoftwareActivation.ValidateRegistration(iSess, new Version(2, 1), true));
                }
                catch (Exception ex)
                {
                    Console.WriteLine("ValidateRegistration: " + ex.Message);
                }

                // The registration is removed before the status updates are read, so the updates
                // this call sends are among those printed.
                SoftwareActivation.RemoveRegistration(iSess, false);
                // Each update is a string array, printed with its parts joined by spaces.
                foreach (string[] update in service.StatusUpdates)
                    Console.WriteLine("Status update received: " + string.Join(" ", update));
            }
        }
    }
}
