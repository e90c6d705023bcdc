/*
 * Asks for a registration key in a modal dialog and stores the registration the trial service
 * grants for it. ShowForm builds, shows and disposes the form, returning OK only once a
 * registration is stored. The Register handler packs the key with machine, device, user, OS and
 * version data into an InstallationInfoEx, sends its text to the service and writes the answer
 * back through the session. Refusals and errors only change the message, so the user can try again
 * or cancel.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using EBInstaller.TrialWebService;
using HelperLibrary;

namespace EBInstaller
{
    /// <summary>
    /// Shown when the trial is over or the product is not registered. Takes a registration key and
    /// validates it at the trial service, which returns the registration it grants for this device
    /// (empty when it refuses the key); only a granted registration is stored.
    /// </summary>
    public class FormTrial : Form
    {
        private const string EnterKey = "Enter your registration key:";

        private readonly InstallationSession iSess;
        private readonly Version currVer;
        private readonly Label lblMessage = new Label();
        private readonly TextBox txtKey = new TextBox();

        private FormTrial(string caption, InstallationSession iSess, Version currVer, int? daysLeft)
        {
            this.iSess = iSess;
            this.currVer = currVer;
            string appName = SoftwareActivation.ApplicationName(iSess.EBInterface);

            Text = caption;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(400, 130);

            lblMessage.SetBounds(12, 12, 376, 40);
            // Only a known count of zero or less selects the expired-trial text; null or any
            // positive count gives the not-registered text, e.g. daysLeft 0 reads as over and 5 as
            // not registered.
            lblMessage.Text = (daysLeft.HasValue && daysLeft <= 0 ? "The trial period of " + appName + " is over." : appName + " is not registered.")
                + Environment.NewLine + EnterKey;
            txtKey.SetBounds(12, 58, 376, 20);
            var btnRegister = new Button { Text = "Register" };
            btnRegister.SetBounds(232, 94, 75, 25);
            btnRegister.Click += btnRegister_Click;
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnCancel.SetBounds(313, 94, 75, 25);

            Controls.AddRange(new Control[] { lblMessage, txtKey, btnRegister, btnCancel });
            // Enter runs the Register handler and Escape closes the dialog with Cancel.
            AcceptButton = btnRegister;
            CancelButton = btnCancel;
        }

        public static DialogResult ShowForm(string caption, InstallationSession iSess, Version currVer, int? daysLeft)
        {
            // A form shown with ShowDialog is not disposed when it closes, so the using block
            // disposes it after the result is read.
            using (var form = new FormTrial(caption, iSess, currVer, daysLeft))
                return form.ShowDialog();
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            var info = new InstallationInfoEx
            {
                RegistrationCode = txtKey.Text.Trim(),
                ComputerName = Environment.MachineName,
                DeviceID = iSess.DeviceID,
                UserName = Environment.UserName,
                OSVersion = Environment.OSVersion.ToString(),
                EBVersion = currVer,
                EBInterface = iSess.EBInterface
            };

            try
            {
                string registration;
                using (var service = new ValidationService())
                {
                    // The Default part uses the call without an interface number; every other part
                    // also sends its enum value as an int.
                    registration = iSess.EBInterface == EBInterfaces.Default ? service.ValidateKey(info.ToString())
                        : service.ValidateKeyEx(info.ToString(), (int)iSess.EBInterface);
                }

                if (string.IsNullOrEmpty(registration))
                {
                    lblMessage.Text = "The registration key was refused." + Environment.NewLine + EnterKey;
                    // Returning leaves DialogResult unset, so the dialog stays open for another
                    // key.
                    return;
                }

                iSess.SetRegistryInstallationInfo(new InstallationInfoEx(registration));
                // Setting DialogResult closes the modal dialog; it comes after the store, so a
                // failed write lands in the catch and keeps the form open.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.PrintExceptionRec());
                lblMessage.Text = "The registration key could not be validated: " + ex.Message;
            }
        }
    }
}
