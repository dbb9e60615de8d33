/*
 * Wraps WinForms message boxes and file dialogs behind the core's dialog interface and records
 * their outcomes in properties. MessageBoxDialogResult holds the answer to the last message box,
 * and FileName holds the last save or folder choice. The title-and-filter methods build open and
 * save dialogs without showing them. The parameterless ShowSaveFileDialog shows whatever save
 * dialog was prepared, and Dispose releases all three dialogs.
 */
using System;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Core
{
    /// <summary>
    /// The add-in's message boxes and file and folder dialogs; captions and questions are
    /// localized when a resolver is given.
    /// </summary>
    public class DialogService : IDialogService
    {
        /// <summary>
        /// The fixed caption of error and warning boxes; it is not localized.
        /// </summary>
        private const string Caption = "RENNETOR";
        private readonly ILocalisationResolver _Localisation;

        public DialogService()
        {
        }

        public DialogService(ILocalisationResolver localisation)
        {
            // The resolver may be null, as it is after the parameterless constructor; Localize
            // then falls back to the raw id.
            _Localisation = localisation;
        }

        public string FileName { get; private set; } = string.Empty;

        public OpenFileDialog OpenFileDialog { get; private set; }

        public SaveFileDialog SaveFileDialog { get; private set; }

        public FolderBrowserDialog FolderBrowserDialog { get; private set; }

        public DialogResult MessageBoxDialogResult { get; private set; }

        private string Localize(string resourceID)
        {
            // Without a resolver, the id is made readable by turning underscores into spaces. For
            // example, Do_you_want_to_overwrite_the_existing_data becomes "Do you want to
            // overwrite the existing data".
            return _Localisation == null ? resourceID.Replace("_", " ") : _Localisation.LocalizeError(resourceID);
        }

        public void ShowErrorDialog(Exception ex, string messagePrefix)
        {
            // The prefix is joined to the message with no separator, so it must carry its own. For
            // example, "Save failed: " followed by "Access denied" gives "Save failed: Access
            // denied".
            ShowErrorDialog(string.Format("{0}{1}", messagePrefix, ex.Message));
        }

        public void ShowErrorDialog(Exception ex)
        {
            ShowErrorDialog(ex.Message);
        }

        /// <summary>
        /// Error text is shown exactly as given, unlike warnings, which go through Localize.
        /// </summary>
        public void ShowErrorDialog(string message)
        {
            ShowMessageBox(message, Caption, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowMessageBox(string message, string caption)
        {
            ShowMessageBox(message, caption, MessageBoxButtons.OK);
        }

        public void ShowMessageBox(string message, string caption, MessageBoxButtons buttons)
        {
            ShowMessageBox(message, caption, buttons, MessageBoxIcon.None);
        }

        public void ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            // Every message box goes through here, so MessageBoxDialogResult always holds the
            // answer to the most recent one.
            MessageBoxDialogResult = MessageBox.Show(message, caption, buttons, icon);
        }

        /// <summary>
        /// The callers name the warning by its resource id.
        /// </summary>
        public void ShowWarningDialog(string message)
        {
            ShowMessageBox(Localize(message), Caption, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Prepares the dialog; its callers set its folder and show it themselves.
        /// </summary>
        public void ShowOpenFileDialog(string title, string filter, string fileName)
        {
            // A null file name becomes an empty string.
            OpenFileDialog = new OpenFileDialog { Title = title, Filter = filter, FileName = fileName ?? string.Empty };
        }

        public void ShowOpenFileDialog(string title, string filter)
        {
            ShowOpenFileDialog(title, filter, null);
        }

        public bool ShowOverWriteDialog(string title = "RENNETOR")
        {
            ShowMessageBox(Localize("Do_you_want_to_overwrite_the_existing_data"), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            // Only Yes counts as consent; No or closing the box gives false.
            return MessageBoxDialogResult == DialogResult.Yes;
        }

        /// <summary>
        /// Prepares the dialog, as ShowOpenFileDialog does.
        /// </summary>
        public void ShowSaveFileDialog(string title, string filter)
        {
            // Only made ready: the callers set the file name or folder and show it themselves.
            SaveFileDialog = new SaveFileDialog { Title = title, Filter = filter };
        }

        /// <summary>
        /// Shows the dialog that the title-and-filter overload prepared, or a bare dialog if none
        /// was prepared. FileName becomes the chosen path on OK and an empty string otherwise.
        /// </summary>
        public DialogResult ShowSaveFileDialog()
        {
            if (SaveFileDialog == null)
            {
                SaveFileDialog = new SaveFileDialog();
            }
            var result = SaveFileDialog.ShowDialog();
            FileName = result == DialogResult.OK ? SaveFileDialog.FileName : string.Empty;
            return result;
        }

        public void ShowFolderBrowserDialog()
        {
            FolderBrowserDialog = new FolderBrowserDialog();
            // FileName is shared with the save dialog, so a folder choice replaces the last saved
            // file name, and cancelling leaves it empty.
            FileName = FolderBrowserDialog.ShowDialog() == DialogResult.OK ? FolderBrowserDialog.SelectedPath : string.Empty;
        }

        public void Dispose()
        {
            OpenFileDialog?.Dispose();
            SaveFileDialog?.Dispose();
            FolderBrowserDialog?.Dispose();
            // Nulling the dialogs after disposing them means a later parameterless
            // ShowSaveFileDialog builds a fresh dialog instead of reusing a disposed one, and a
            // second Dispose does nothing.
            OpenFileDialog = null;
            SaveFileDialog = null;
            FolderBrowserDialog = null;
        }
    }
}
