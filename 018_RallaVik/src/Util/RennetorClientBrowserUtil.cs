using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace Util
{
    /// <summary>
    /// Shared by the embedded application-server browsers: navigates a browser to the server's
    /// page, and starts the desktop client for a client-scheme link found there.
    /// </summary>
    public static class RennetorClientBrowserUtil
    {
        /// <summary>
        /// The navigation of a browser control (WinForms or WPF).
        /// </summary>
        public interface IWebBrowser
        {
            void Navigate(string source);

            void Navigate(string source, string targetFrameName, byte[] postData, string additionalHeaders);
        }

        /// <summary>
        /// Opens the server's start page; with a user name, the user and password hash go along
        /// as the request's basic authorization.
        /// </summary>
        public static void NavigateRennetorClientBrowserToRennetorServer(IWebBrowser browser, string host, string port,
            bool encryption, string user, string passwordHash)
        {
            string uri = CsServerLocator.of(host, int.Parse(port), encryption).getHttpBaseUri().ToString();
            if (string.IsNullOrEmpty(user))
            {
                browser.Navigate(uri);
                return;
            }
            string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(user + ":" + passwordHash));
            browser.Navigate(uri, null, null, "Authorization: Basic " + credentials + "\r\n");
        }

        /// <summary>
        /// Starts the desktop client as an application client on the link's application, at the
        /// server the browser shows. With a user name it connects at once, reading the password
        /// hash from its standard input, and stores the credentials only when they are remembered.
        /// </summary>
        public static void StartRennetorClientForUri(string rennetorClientFileName, Uri uri, string host, string port,
            bool encryption, string user, string passwordHash, bool rememberPassword, string renderer)
        {
            var properties = new List<string>
            {
                "cs.appclient=true",
                "cs.applicationuri=" + uri.OriginalString,
                "cs.server=" + host,
                "cs.port=" + port,
            };
            if (encryption)
                properties.Add("cs.encryption=true");
            bool connect = !string.IsNullOrEmpty(user);
            if (connect)
            {
                properties.Add("cs.user=" + user);
                properties.Add("cs.connect=true");
                if (!rememberPassword)
                    properties.Add("cs.passwd=nostore");
            }
            if (renderer != null)
                properties.Add("cs.3drend=" + renderer);

            var startInfo = new ProcessStartInfo(rennetorClientFileName, string.Join(" ", properties.Select(p => "\"-D" + p + "\"")))
            {
                UseShellExecute = false,
                RedirectStandardInput = connect,
            };
            using (Process client = Process.Start(startInfo))
            {
                if (connect)
                {
                    client.StandardInput.WriteLine(passwordHash ?? string.Empty);
                    client.StandardInput.Close();
                }
            }
        }
    }
}
