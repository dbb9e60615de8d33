using System;
using System.Windows;
using RallaVik;
using System.Diagnostics;

namespace IxteTia
{

    /// <summary>
    /// ClientUpdateDialog is used to notify the client user that they must update
    /// the desktop client to match the server.
    /// </summary>
    public partial class ClientUpdateDialog : Window
    {
        /// <summary>
        /// Empty until the constructor runs, so a click before construction opens nothing.
        /// </summary>
        private string downloadLink = "";

        /// <summary>
        /// Construct a client update dialog box.
        /// </summary>
        /// <param name="message">Warning message</param>
        /// <param name="link">Url used in link</param>
        /// <param name="linkText">Text displayed in dialog next to the link</param>
        /// <param name="clientVer">Version string for the client</param>
        /// <param name="clientVerText">Text for the client version</param>
        /// <param name="serverVer">Version string for the server</param>
        /// <param name="serverVerText">Text for the server version</param>
        public ClientUpdateDialog(String message, String link, String linkText,
            String clientVer, String clientVerText, String serverVer, String serverVerText)
        {
            // Stored before InitializeComponent so the link is set whenever the buttons become
            // live.
            downloadLink = link;
            InitializeComponent();
            this.Title = FlLocale.getString("RENNETOR_error");

            // Set message label
            MessageLabel.Content = message;

            // And versions
            ClientVersion.Content = clientVerText + ": " + clientVer;
            // Each label reads "text: version", for example "Server: 5.3" from serverVerText
            // "Server" and serverVer "5.3".
            ServerVersion.Content = serverVerText + ": " + serverVer;

            // Set the question at the end
            QuestionLabel.Content = linkText;

            // Setup localized text. Can not be done in XAML.
            DownloadButton.Content = FlLocale.getString("Download");
            CancelButton.Content = FlLocale.getString("Cancel");
        }

        private void CancelClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void DownloadClick(object sender, RoutedEventArgs e)
        {
            // Open the link in the system default browser
            Uri uri;
            // Only absolute http or https links are opened; any other scheme, a relative path or
            // an empty link makes the Download click do nothing.
            if (Uri.TryCreate(downloadLink, UriKind.Absolute, out uri)
                && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            {
                // Hands the URL to the shell, which opens the system default browser; the dialog
                // stays open afterwards.
                System.Diagnostics.Process.Start(uri.AbsoluteUri);
            }
        }
    }
}
