/*
 * Declares two contracts. ILocalization turns a string key into a string through Localize,
 * LocalizeAndCapitalize, LocalizeAndCapitalizeAll and LocalizeError, reports the current and
 * available languages, and exposes a logger and RENNETOR paths. IDialogUtils shows info and error
 * dialogs and balloons and carries a settable ILocalization. Its dialog overloads differ only by
 * an extra additionalMessage string, and each takes a notify-icon flag and an explicit
 * notification text.
 */
namespace RENNETOR.LiveLink.Revit.Interfaces
{
    public interface ILocalization
    {
        /// <summary>
        /// Gets the available Rennetor languages.
        /// </summary>
        System.Collections.Generic.IEnumerable<string> GetAvailableRennetorLanguages();

        /// <summary>
        /// Gets the logger.
        /// </summary>
        ILogger Logger { get; }

        /// <summary>
        /// Gets the RENNETOR paths instance.
        /// </summary>
        IRennetorPaths RennetorPaths { get; }

        string LocalizeAndCapitalize(string key);

        string LocalizeAndCapitalizeAll(string key);

        string LocalizeError(string key);

        string Localize(string key);

        string GetCurrentlySelectedLanguage();
    }

    public interface IDialogUtils
    {
        void ShowInfoBallonError(string title, string message);

        void ShowInfoBallon(string title, string message);

        ILocalization Localization { get; set; }

        void ShowErrorDialog(string errorMessage, bool displayNotifyIcon, string explicitNotificationText);

        void ShowErrorDialog(string errorMessage, string additionalMessage, bool displayNotifyIcon, string explicitNotificationText);

        void ShowInfoDialog(string title, string message, string additionalMessage, bool displayNotifyIcon, string explicitNotificationText);

        void ShowInfoDialog(string title, string message, bool displayNotifyIcon, string explicitNotificationText);
    }
}
