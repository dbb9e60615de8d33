using System;
using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Core.Interfaces
{
    ///<summary>
    /// Interface for dialog service
    ///</summary>
    public interface IDialogService : IDisposable
    {
        ///<summary>
        /// The file name refered to in the OpenFileDialog. Blank if not initialized
        ///</summary>
        string FileName { get; }

        ///<summary>
        /// The OpenFileDialog
        ///</summary>
        OpenFileDialog OpenFileDialog { get; }

        ///<summary>
        /// The SaveFileDialog
        ///</summary>
        SaveFileDialog SaveFileDialog { get; }

        ///<summary>
        /// The FolderBrowserDialog
        ///</summary>
        FolderBrowserDialog FolderBrowserDialog { get; }

        ///<summary>
        /// The result of the last messagebox
        ///</summary>
        DialogResult MessageBoxDialogResult { get;} 

        ///<summary>
        /// Shows an exception in an errordialog. Adds a meddage to the beginning of the exception message
        ///</summary>
        void ShowErrorDialog(Exception ex, string messagePrefix);

        ///<summary>
        /// Shows an exception in an errordialog.
        ///</summary>
        void ShowErrorDialog(Exception ex);

        ///<summary>
        /// Displays an error dialog with info and an 'ok' button
        ///</summary>
        void ShowErrorDialog(string message);

        ///<summary>
        /// Displays a MessageBox with Message and MessageBoxButtons as parameter
        ///</summary>
        void ShowMessageBox(string message, string caption);

        ///<summary>
        /// Displays a MessageBox with Message and MessageBoxButtons as parameter
        ///</summary>
        void ShowMessageBox(string message, string caption, MessageBoxButtons buttons);

        /// <summary>
        /// Displays a MessageBox with the given buttons and icon.
        /// </summary>
        void ShowMessageBox(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon);

        ///<summary>
        /// Displays a warning dialog.
        ///</summary>
        void ShowWarningDialog(string message);

        ///<summary>
        /// Displays an openfiledialog with title, filter and filename as arguments
        ///</summary>
        void ShowOpenFileDialog(string title, string filter, string fileName);

        ///<summary>
        /// Displays an openfiledialog with title, filter and filename as arguments
        ///</summary>
        void ShowOpenFileDialog(string title, string filter);

        ///<summary>
        /// Asks a user whether to overwrite the selected file
        ///</summary>
        bool ShowOverWriteDialog(string title = "RENNETOR");

        ///<summary>
        /// Makes a SaveFileDialog ready with its title and filter; the caller shows it
        ///</summary>
        void ShowSaveFileDialog(string title, string filter);
        
        /// <summary>
        /// Shows the save dialog and returns how the user closed it.
        /// </summary>
        DialogResult ShowSaveFileDialog();

        ///<summary>
        ///Displays a FolderBrowserDialog
        ///</summary>
        void ShowFolderBrowserDialog();
    }
}
