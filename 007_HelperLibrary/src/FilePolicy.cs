/*
 * Coordinates the New, Open, Save, Save As and Exit commands of a document-based WinForms app,
 * prompting the user and leaving the file work to the New, Open and Save event handlers. The
 * Changed flag drives the unsaved-changes prompts and the title asterisk. While backup is enabled,
 * every set of Changed to true writes a backup by calling the Save handler with FileName pointing
 * at BackupFileName for the duration of the call. OnLunch offers to restore that backup at
 * startup, and OnExit deletes it after a normal exit. Open and Save handlers return true on
 * success, which clears Changed.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.IO;

namespace HelperLibrary
{
    public class FilePolicy
    {
#pragma warning disable 649
        public event MethodInvoker DataChanged;
        public event MethodInvoker FileNameChanged;
        private string fileName;
        /// <summary>
        /// Filter string for the file dialogs, in "Description|pattern" pairs.
        /// </summary>
        public string Filter = "All Files|*.*";

        public string SaveTitle = "Save";
        public string SaveAsTitle = "Save As";
        public string OpenTitle = "Open";
        public string RestoreTille = "Restore";
        public string ConfirmSaveMessage = "Do you want to save changes?";
        public string RestoreMessage = "The application closed unexpectedly. Do you want to restore it?";
        private bool enableBackup = true;
        private string backupFileName;
        /// <summary>
        /// One-shot flag: the next OnOpen skips the file dialog and opens the current FileName,
        /// then clears the flag.
        /// </summary>
        public bool ForceOpen = false;
        private bool changed = false;
        private bool isRestored = false;
#pragma warning restore 649

        /// <summary>
        /// Turning backup off deletes any existing backup file; turning it on re-assigns Changed so
        /// that pending changes are backed up at once.
        /// </summary>
        public bool EnableBackup
        {
            set
            {
                enableBackup = value;
                if (!this.EnableBackup && this.BackupFileName != null)
                {
                    FileInfo bake_file = new FileInfo(this.BackupFileName);
                    bake_file.Refresh();
                    if (bake_file.Exists)
                        bake_file.Delete();
                }
                else
                    Changed = Changed;
            }
            get { return enableBackup; }
        }

        public bool IsRestored
        {
            get { return isRestored; }
        }

        public string BackupFileName
        {
            get { return backupFileName; }
            set { backupFileName = value; }
        }

        /// <summary>
        /// When true, DataChanged fires on every assignment to Changed, not only when its value
        /// flips.
        /// </summary>
        public bool FireDataChangedEventEveryTime { set; get; }

        public bool Changed
        {
            get { return changed; }
            set
            {
                bool firstTime = false;
                if (changed != value)
                    firstTime = true;
                changed = value;
                if (DataChanged != null)
                {
                    if (firstTime || this.FireDataChangedEventEveryTime)
                        DataChanged();
                }

                // The backup save swaps the fileName field directly, so FileNameChanged is not
                // raised, and the Save handler must read FileName to learn its target. The
                // handler's result is ignored here, so a backup save leaves Changed true.
                if (EnableBackup && BackupFileName != null && Changed)
                {

                    string ofileName = FileName;
                    this.fileName = BackupFileName;

                    if (Save != null)
                        Save();

                    this.fileName = ofileName;

                }

            }
        }

        public string FileName
        {
            set 
            {
                fileName = value;
                if (FileNameChanged != null)
                    FileNameChanged();
            }
            get { return fileName; }
        }

        /// <summary>
        /// Strips a previous " [name]" suffix and appends the current one, e.g. "Editor [a.txt]*"
        /// becomes "Editor" plus " [b.txt]", with "*" while Changed; with no file name the brackets
        /// hold a single space. A '[' at index 0 is not treated as a suffix.
        /// </summary>
        public string GetMainTitle(string MainTitle)
        {
            string body;

            int bodyIndex = MainTitle.IndexOf('[');
            if (bodyIndex > 0)
                body = MainTitle.Remove(bodyIndex - 1);
            else
                body = MainTitle;

            return body + " [" + ((FileName != null && FileName.Length > 0) ? FileName : " ") + "]" + (Changed ? "*" : "");
        }



        /// <summary>
        /// When a backup file exists and the user accepts, it is opened through OnOpen without a
        /// dialog. FileName is then cleared so the next save asks for a path, and Changed is set so
        /// the restored data counts as unsaved.
        /// </summary>
        public void OnLunch()
        {
            if (EnableBackup && BackupFileName != null)
            {
                FileInfo bake_file = new FileInfo(BackupFileName);
                bake_file.Refresh();
                if (bake_file.Exists)
                {
                    if (MessageBox.Show(RestoreMessage, RestoreTille, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        return;

                    ForceOpen = true;
                    this.FileName = BackupFileName;
                    OnOpen();
                    isRestored = true;

                    this.FileName = null;
                    this.Changed = true;
                }
            }
        }

        public void OnNew()
        {
            if (Changed)
            {
                DialogResult r = MessageBox.Show(ConfirmSaveMessage, SaveTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (r == DialogResult.Cancel)
                    return;
                if (r == DialogResult.Yes)
                    OnSave();
            }
            // This method does not reset Changed or FileName; the New handler sees them as they
            // were.
            if (New != null)
                New();
        }

        public void OnOpen()
        {
            if (Changed)
            {
                DialogResult r = MessageBox.Show(ConfirmSaveMessage, SaveTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (r == DialogResult.Cancel)
                    return;
                if (r == DialogResult.Yes)
                    OnSave();
            }
            if (ForceOpen)
                ForceOpen = false;
            else
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Title = OpenTitle;
                openFileDialog1.Filter = Filter;
                if (openFileDialog1.ShowDialog() == DialogResult.Cancel)
                    return;

                FileName = openFileDialog1.FileName;
            }

            if (Open != null)
                if (Open())
                    Changed = false;
        }

        public void OnSave()
        {
            bool newFile = false;
            if (FileName == null)
            {
                SaveFileDialog sFD = new SaveFileDialog();
                sFD.Title = SaveTitle;
                sFD.Filter = Filter;
                if (sFD.ShowDialog() == DialogResult.Cancel)
                    return;
                FileName = sFD.FileName;
                newFile = true;
            }

            // An existing file is written only when there are changes; a file name just picked in
            // the dialog is always written.
            if ((Changed || newFile) && Save != null)
                if (Save())
                    Changed = false;
        }

        public void OnSaveAs()
        {
            SaveFileDialog sFD = new SaveFileDialog();
            sFD.Title = SaveAsTitle;
            sFD.Filter = Filter;
            if (sFD.ShowDialog() == DialogResult.Cancel)
                return;
            // Save As always asks for a path and writes, whatever the Changed state.
            FileName = sFD.FileName;
            if (Save != null)
                if (Save())
                    Changed = false;
        }

        /// <summary>
        /// Sets Cancel when the user cancels the prompt or the chosen save does not complete;
        /// otherwise the backup is deleted, because a normal exit needs no restore.
        /// </summary>
        public void OnExit(ref bool Cancel)
        {
            if (Changed)
            {
                DialogResult r = MessageBox.Show(ConfirmSaveMessage, SaveTitle, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                if (r == DialogResult.Cancel)
                {
                    Cancel = true;
                    return;
                }
                if (r == DialogResult.Yes)
                {
                    OnSave();
                    if (Changed)
                    {
                        Cancel = true;
                        return;
                    }
                }
            }

            if (EnableBackup && BackupFileName != null)
            {
                FileInfo bake_file = new FileInfo(BackupFileName);
                bake_file.Refresh();
                if (bake_file.Exists)
                    bake_file.Delete();
            }
        }

        /// <summary>
        /// Handlers for the document work; only the return values of Open and Save are used, as
        /// success flags.
        /// </summary>
        public event FilePolicyInvoker New;
        public event FilePolicyInvoker Open;
        public event FilePolicyInvoker Save;


    }
}
