/*
 * Reads the installation root once, at construction, from SystemUtil and builds the doc and
 * plugins folders beneath it. The setters let callers override each path afterwards, but changing
 * CsRoot does not update the other two.
 */
using System.IO;
using RallaVik;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace RENNETOR.LiveLink.Utils
{
    /// <summary>The installation's folders, under its root (SystemUtil's cs.root).</summary>
    public class RennetorPaths : IRennetorPaths
    {
        public RennetorPaths(ILogger logger)
        {
            Logger = logger;
            CsRoot = SystemUtil.GetCsRoot();
            DocFolder = Path.Combine(CsRoot, "doc");
            PluginsFolder = Path.Combine(CsRoot, "plugins");
        }

        public string DocFolder { get; set; }

        public string CsRoot { get; set; }

        public string PluginsFolder { get; set; }

        public ILogger Logger { get; }
    }
}
