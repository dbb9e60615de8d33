/*
 * Shows the server's web pages in an embedded browser after logging in with the given credentials.
 * Clicks on client-scheme links are turned into a launch of this same executable. The constructor
 * builds the server locator and derives the logout address from it. It then hooks navigation
 * before navigating, so the hook is in place before the first page loads. Closing the window logs
 * out by navigating to the logout address. Closing it without a true DialogResult shuts the whole
 * application down.
 */
using System.Windows;
using System.ComponentModel;
using RallaVik;
using System.Diagnostics;
using IxteTia.Controls;
using System;
using Rennetor.Logging;
using Util;

namespace IxteTia
{
    public partial class RennetorServerBrowserWindow : Window
    {
        /// <summary>
        /// Computed once in the constructor, so OnClosing can log out without rebuilding the
        /// locator.
        /// </summary>
        private readonly Uri logoutFromRennetorServerUri;

        public RennetorServerBrowserWindow(String serverText, String portText, Boolean encryption, String user, String passwordHash, ConnectWindow cw)
        {
            // int.Parse throws FormatException for a non-numeric portText, before the window is
            // initialised.
            var server = CsServerLocator.of(serverText, int.Parse(portText), encryption);
            logoutFromRennetorServerUri = new Uri(server.getHttpBaseUri(), "rennetor-logout");
            this.Icon = WidgetUtil.GetImageSource("rennetor_server_32.png", 32);
            InitializeComponent();
            Browser.Navigating += (s, e) =>
                {
                    // Handle links to comsolclient://?ServerLocator={URI-Encoded, HTML-Escaped, Base64-Encoded, Compressed ServerLocator JSON object}
                    // The client scheme names are fixed by the server.
                    if (e.Uri.Scheme.Equals("comsolclient") || e.Uri.Scheme.Equals("comsolclients"))
                    {
                        try
                        {                            
                            // The navigation is cancelled before anything that can throw, so the
                            // browser does not try to load the client scheme even if the launch
                            // fails.
                            e.Cancel = true;
                            string rennetorClientFileName = GetRennetorClientFileName();
                            RennetorClientBrowserUtil.StartRennetorClientForUri(rennetorClientFileName, e.Uri, server.getServerText(), 
                                "" + server.getPort(), server.getEncryption(), user, passwordHash, cw.Remember.IsChecked == true, SystemUtil.GetProperty("cs.3drend"));
                        }
                        catch (Exception ex)
                        {
                            CsException csex = new CsException("Fatal_error_when_starting_program", ex);
                            csex.AppendMessage(ex.Message);
                            Logger.Log(csex.ToString());
                            // The error dialog is invoked on the connect window's dispatcher
                            // rather than shown directly from this handler.
                            cw.Dispatcher.Invoke(new Action(() => App.ShowErrorDialog(csex)));
                        }
                    }
                };
            RennetorClientBrowserUtil.NavigateRennetorClientBrowserToRennetorServer(
                    new WebBrowserWrapper(Browser),
                    server.getServerText(),
                    server.getPort().ToString(),
                    server.getEncryption(),
                    user,
                    passwordHash);
        }

        private static string GetRennetorClientFileName()
        {
            // Modules[0] is the process's main executable. A name ending in .vshost.exe is mapped
            // to the plain .exe, so App.vshost.exe becomes App.exe.
            string exeName = Process.GetCurrentProcess().Modules[0].FileName;
            if (exeName.EndsWith(".vshost.exe"))
            {
                exeName = exeName.Replace(".vshost.exe", ".exe");
            }

            return exeName;
        }
        
        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);

            // Logout 
            Browser.Navigate(logoutFromRennetorServerUri);
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            // Only an explicit true result keeps the application running. Both false and null,
            // which a window closed without setting a result has, lead to Shutdown.
            if (DialogResult == false || DialogResult == null)
            {
                Application.Current.Shutdown();
            }
        }

        private class WebBrowserWrapper : RennetorClientBrowserUtil.IWebBrowser
        {
            private System.Windows.Controls.WebBrowser browser;

            public WebBrowserWrapper(System.Windows.Controls.WebBrowser browser) 
            {
                this.browser = browser;
            }

            public void Navigate(string source, string targetFrameName, byte[] postData, string additionalHeaders)
            {
                browser.Navigate(source, targetFrameName, postData, additionalHeaders);
            }

            public void Navigate(string source)
            {
                browser.Navigate(source);
            }
        }
    }
}
