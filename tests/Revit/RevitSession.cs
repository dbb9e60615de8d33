using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB;
using LiveLinkForRevitUtils;
using LiveLinkForRevitUtils.AssocHandling;
using RallaVik;
using RevitHost;
using Tests.RallaVik;

namespace Tests.Revit
{
    /// <summary>
    /// A Revit session of the example's host: the add-in loaded from its manifest and the sample
    /// model open. The installation has the product (bin/win64/rennetor.exe) and the locale;
    /// each session starts with no association state and its own export folder.
    /// </summary>
    public class RevitSession : IDisposable
    {
        public static readonly string Install = CreateInstall();

        public RevitSession(bool withConfiguration = true)
        {
            SystemUtil.SetProperty("cs.root", Install);
            Folder = Path.Combine(Path.GetTempPath(), "rennetor-revit-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            SynchronizationOptions.ExportFolder = Path.Combine(Folder, "export");
            AssocHandler.XMLAssocInformation = null;
            AssocHandler.ElementAssocInfos.Clear();
            AssocHandler.SpatialElementAssocInfos.Clear();
            AssocHandler.InititializeFaceLabelCounter(0);
            Output = new StringWriter();
            Host = new Host(Folder, withConfiguration, Output);
        }

        public Host Host { get; }

        public string Folder { get; }

        public StringWriter Output { get; }

        public Document Document => Host.Document;

        public Element Named(string name) => new FilteredElementCollector(Document).First(e => e.Name == name);

        public void Dispose()
        {
            Host.Shutdown();
            Directory.Delete(Folder, true);
            SystemUtil.SetProperty("cs.root", TestInstall.Root);
        }

        private static string CreateInstall()
        {
            string root = Path.Combine(TestInstall.Root, "revit-install");
            FlLocale.getString("OK", false);
            Directory.CreateDirectory(Path.Combine(root, "bin", "win64"));
            File.WriteAllText(Path.Combine(root, "bin", "win64", "rennetor.exe"), string.Empty);
            return root;
        }
    }
}
