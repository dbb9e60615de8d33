using System;
using System.Diagnostics;
using System.IO;
using RallaVik;

namespace Communication.Communication.DocClient
{
    /// <summary>
    /// Shows the installation's documentation in the user's browser: the help desk page, or the
    /// topic of a label (e.g. geom_Helix) on it. The installation is cs.root, else the one this
    /// assembly was loaded from (the folder above its own, as SystemUtil.GetCsRoot takes it).
    /// </summary>
    public static class DocRemoteClient
    {
        public static void ShowHelp(string label)
        {
            if (string.IsNullOrWhiteSpace(label))
            {
                ShowHelpDesk();
                return;
            }
            Process.Start(HelpDesk() + "#" + Uri.EscapeDataString(label));
        }

        public static void ShowHelpDesk()
        {
            Process.Start(HelpDesk());
        }

        private static string HelpDesk()
        {
            string root = SystemUtil.GetProperty("cs.root")
                ?? Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(DocRemoteClient).Assembly.Location), ".."));
            return new Uri(Path.Combine(root, "doc", "html", "rennetor", "helpdesk.htm")).AbsoluteUri;
        }
    }
}
