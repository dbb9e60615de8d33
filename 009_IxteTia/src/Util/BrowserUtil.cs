using System;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;

using RallaVik;

namespace IxteTia.Util
{
    public class BrowserUtil
    {
        public const string HTML_ERROR_STYLE_STRING = "style=\"color=red; font-family: Verdana,Arial,Helvetica;font-size: 10pt;\"";

        /// Navigates the browser to the given URI.
        /// Shows an error page in the browser if the navigation fails
        public static void NavigateToURI(WebBrowser browser, string uriString)
        {
            try
            {
                /// Clear out the contents of the browser, if we were already associated with a file
                browser.Navigate("about:blank");
                Uri uri = new Uri(uriString);
                browser.Navigate(uri);
            }
            catch (UriFormatException e)
            {
                showError(browser, e, FlLocale.getString("Malformed_uri"), uriString);
            }
            catch (Exception e)
            {
                showError(browser, e, FlLocale.getString("Failed_to_show_URI"), uriString);
            }
        }

        private static void showError(WebBrowser browser, Exception e, string msg, string uriString)
        {
            // The page is marked UTF-8 so the localized message displays correctly. The message
            // text is inserted with HTML escaping.
            string resource = "<html><meta http-equiv='Content-Type' content='text/html; charset=utf-8'><span style=\"color=red; font-family: Verdana,Arial,Helvetica;font-size: 10pt;\">" + WebUtility.HtmlEncode(msg);
            if (e.Message != null)
            {
                resource += "<p>" + WebUtility.HtmlEncode(e.Message);
            }
            resource += "<p>URI: " + WebUtility.HtmlEncode(uriString);
            resource += "</span></html>";
            NavigateToStringSafe(browser, resource);
        }

        /// Navigates to a string to avoid creating local files for said strings.
        /// Also makes sure a temporary file will be deleted after the initial navigation
        public static void NavigateToStringSafe(WebBrowser browser, string page)
        {
            //create a temporary file
            string tempPath = SystemUtil.GetTempFilePath(".html");
            // The page is written to a temporary file and loaded from there, not through
            // NavigateToString.
            File.WriteAllText(tempPath, page);
            Uri uri = new Uri(tempPath);
            try
            {
                browser.Navigate(uri);
            }
            catch (COMException)
            {
                /// The app is shutting down.  Bail.
                File.Delete(tempPath);
                return;
            }

            // we want to delete/clean as we go, to prevent large temp file build up in users tmp
            NavigatedEventHandler tempDeleter = null;
            // The temporary file is kept while it is the current page. It is deleted, and the
            // handler detached, on the first navigation to any other URI. Delete failures are
            // ignored, so the file may be left behind.
            tempDeleter = delegate (object s, NavigationEventArgs e)
            {
                if (!uri.Equals(e.Uri))
                {
                    // swallow new file cannot be deleted exceptions..
                    try
                    {
                        File.Delete(tempPath);
                    }
                    catch (Exception)
                    {
                    }
                    browser.Navigated -= tempDeleter;
                }
            };
            browser.Navigated += tempDeleter;
        }

        public static void showPageAndRefresh(WebBrowser browser, string resource, bool isPage)
        {
            if (isPage)
            {
                browser.NavigateToString(resource);
            }
            else
            {
                browser.Navigate(resource);
            }
            // fix font problem. the application font is registered after app starts.
            try
            {
                // The refresh makes the page use the application font registered after startup.
                browser.Refresh();
            }
            catch(COMException)
            {
                // occurs when application closes prior to this call
            }
        }

        public static void RegisterCallbackFunction(MainWindow mainWindow, WebBrowser browser, string functionName)
        {
            // Only "downloadCallback" is recognized; any other name leaves ObjectForScripting as
            // it was.
            if (functionName.Equals("downloadCallback"))
            {
                DownloadModelsBrowserFunction function = new DownloadModelsBrowserFunction(mainWindow);
                browser.ObjectForScripting = function;
            }
        }

        public static string GetQueryParameterValue(Uri uri, string parameterName)
        {
            // Parameters are split on '&' and '='. The value is returned as it appears in the
            // query, without URL decoding. A parameter with no '=' never matches, and the first
            // match wins. For "?a=1&b=2", asking for "b" returns "2". Null means the parameter is
            // absent.
            string query = uri.Query;
            if (query != null && query.Length > 1)
            {
                query = query.Substring(1);
                string[] parameters = query.Split(new Char[] { '&' });
                foreach (string parameter in parameters)
                {
                    string[] keyValuePair = parameter.Split(new Char[] { '=' });
                    for (int i = 0; i < keyValuePair.Length - 1; i += 2)
                    {
                        if (keyValuePair[i] == parameterName)
                        {
                            return keyValuePair[i + 1];
                        }
                    }
                }
            }
            return null;
        }
    }
}
