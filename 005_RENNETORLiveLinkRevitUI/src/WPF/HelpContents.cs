using System.Diagnostics;
using System.IO;

namespace RENNETOR.LiveLink.Revit.WPF
{
    /// <summary>Opens the link's help pages: "&lt;HelpFolder&gt;/&lt;topic&gt;.html".</summary>
    public static class HelpContents
    {
        /// <summary>The folder of the help pages (the add-in sets it from the installation's doc folder).</summary>
        public static string HelpFolder { get; set; } = string.Empty;

        /// <summary>Opens the topic's page; returns false when there is none.</summary>
        public static bool OpenHelpDesk(string topic)
        {
            string page = Path.Combine(HelpFolder, topic + ".html");
            if (!File.Exists(page))
            {
                return false;
            }

            Process.Start(new ProcessStartInfo(page) { UseShellExecute = true });
            return true;
        }
    }
}
