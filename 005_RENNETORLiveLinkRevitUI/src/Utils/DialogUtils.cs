/*
 * Shows the link's messages as Windows Forms message boxes with an OK button and either an error
 * or an information icon. The dialog methods localize the main message through the Localization
 * object and append any additional message after a blank line. The balloon methods show the title
 * and message exactly as given. The shorter overloads pass an empty additional message to the
 * fuller ones.
 */
using System.Windows.Forms;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Utils
{
    /// <summary>The link's message boxes, their texts localized.</summary>
    public class DialogUtils : IDialogUtils
    {
        public DialogUtils(ILocalization localization)
        {
            Localization = localization;
        }

        /// <summary>
        /// Settable, so replacing it changes where later dialogs get their localized text.
        /// </summary>
        public ILocalization Localization { get; set; }

        public void ShowInfoBallonError(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowInfoBallon(string title, string message)
        {
            MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowErrorDialog(string errorMessage, bool displayNotifyIcon, string explicitNotificationText)
        {
            ShowErrorDialog(errorMessage, string.Empty, displayNotifyIcon, explicitNotificationText);
        }

        public void ShowErrorDialog(string errorMessage, string additionalMessage, bool displayNotifyIcon, string explicitNotificationText)
        {
            // Error dialogs always take the localized "Error" as their title rather than a
            // caller-given one.
            MessageBox.Show(Text(errorMessage, additionalMessage), Localization.LocalizeAndCapitalize("Error"), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void ShowInfoDialog(string title, string message, string additionalMessage, bool displayNotifyIcon, string explicitNotificationText)
        {
            MessageBox.Show(Text(message, additionalMessage), title, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void ShowInfoDialog(string title, string message, bool displayNotifyIcon, string explicitNotificationText)
        {
            ShowInfoDialog(title, message, string.Empty, displayNotifyIcon, explicitNotificationText);
        }

        private string Text(string message, string additionalMessage)
        {
            // For example, key "X" with additional "Details" shows the localized X, a blank line,
            // then "Details" unlocalized; a null or empty additional message shows only the
            // localized X.
            return string.IsNullOrEmpty(additionalMessage) ? Localization.LocalizeError(message) : Localization.LocalizeError(message) + "\n\n" + additionalMessage;
        }
    }
}
