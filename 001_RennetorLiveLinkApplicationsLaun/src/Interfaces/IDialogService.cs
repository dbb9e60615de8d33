using System.Windows.Forms;

namespace Rennetor.LiveLink.ApplicationsLaunching.Interfaces
{
    /// <summary>
    /// The interface for a dialog service (to create Message Boxes etc)
    /// </summary>
    public interface IDialogService
    {
        /// <summary>
        /// Creates a Rennetor error dialog box with the given message
        /// </summary>
        /// <param name="message"></param>
        void CreateRennetorErrorDialog(string title, string message);

        /// <summary>
        /// Creates a Rennetor error dialog box with the given message
        /// </summary>
        /// <param name="message"></param>
        void CreateRennetorErrorDialog(string message);

        /// <summary>
        /// The dialog owner for this dialog service
        /// Used to position the dialog boxes in relation to the owner
        /// </summary>
        IWin32Window DialogOwner
        {
            // ModelConnect assigns this only when it has an owner of its own, so a previously set
            // owner remains in place otherwise. The value is shared by every dialog this service
            // opens afterwards.
            get;
            set;
        }

        /// <summary>
        /// Creates a Rennetor server error dialog box with the given message
        /// </summary>
        /// <param name="message"></param>
        void CreateRennetorServerErrorDialog(string message);

        /// <summary>
        /// Creates a Rennetor server error dialog box with the given title and message
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        void CreateRennetorServerErrorDialog(string title, string message);

        /// <summary>
        /// Creates a Rennetor server error dialog box with the given title and message
        /// and a link with the given link text and link URL
        /// </summary>
        /// <param name="title"></param>
        /// <param name="message"></param>
        /// <param name="linkText"></param>
        /// <param name="linkUrl"></param>
        void CreateRennetorServerErrorDialog(string title, string message, string linkText, string linkUrl);

        /// <summary>
        /// Shows the run applications dialog
        /// </summary>
        /// <param name="localization"></param>
        /// <returns></returns>
        string ShowRunApplicationsDialog(ILocalization localization);

        /// <summary>
        /// Shows the run applications dialog with the given owner
        /// </summary>
        /// <param name="localization"></param>
        /// <param name="dialogOwner"></param>
        /// <returns></returns>
        string ShowRunApplicationsDialog(ILocalization localization, IWin32Window dialogOwner);
    }
}
