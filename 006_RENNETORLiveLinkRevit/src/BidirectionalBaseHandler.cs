namespace RENNETOR.LiveLink.Revit
{
    using System.IO;
    using System.Linq;
    using Autodesk.Revit.DB;
    using LiveLinkForRevitUtils;
    using LiveLinkForRevitUtils.AssocHandling;
    using Rennetor.Bidirectional.Base;
    using RENNETOR.LiveLink.Revit.Interfaces;
    using RENNETOR.LiveLink.Revit.Utils.ExtensibleStorageHandling;

    /// <summary>
    /// The Revit side of the request service: the active configuration compiled for the
    /// document, the synchronization options and the temporary names of exported files.
    /// </summary>
    public abstract class BidirectionalBaseHandler : BidirectionalBase
    {
        public static ConfigurationSettings ActiveConfiguration { get; private set; }

        public static BidirectionalHandler Bidirectionalhandler { get; protected set; }

        public SynchronizationOptions SynchronizationOptions { get; } = new SynchronizationOptions();

        /// <summary>
        /// Compiles the active configuration of the association XML for the document. No active
        /// configuration gives a NullReferenceException.
        /// </summary>
        public static void SetActiveConfiguration(Document document)
        {
            LoadConfigurations(document);

            ConfigurationSettings settings = AssocHandler.Configurations.Values.FirstOrDefault(c => c.Selected).Settings;
            IConfigurationSettingsElementsCompiler compiler = new ConfigurationSettingsElementsCompiler(document);
            settings.CompileElementsForSynchronization(ref compiler);
            ActiveConfiguration = settings;
        }

        /// <summary>
        /// Without association XML yet, makes it with the configurations stored in the document,
        /// else the default one.
        /// </summary>
        public static void LoadConfigurations(Document document)
        {
            if (AssocHandler.XMLAssocInformation == null)
            {
                AssocHandler.CreateXmlAssocInformation();
                var stored = ExtensibleStorageHandler.LoadSynchronizationSettings(document);
                if (stored != null)
                {
                    var xml = AssocHandler.XMLAssocInformation;
                    xml.Descendants(Configuration.StringForConfigurations).First().ReplaceWith(stored);
                    AssocHandler.XMLAssocInformation = xml;
                }
            }
        }

        /// <summary>The next pair of temporary file names of this export (any old file of that name is removed).</summary>
        public static void GetTempFileName(string extension, out string fileName, string secondExtension, out string secondFileName)
        {
            string baseName = Path.Combine(Path.GetTempPath(), "rennetor_revit_export_" + Bidirectionalhandler._tempFileIndex++);
            fileName = baseName + extension;
            secondFileName = baseName + secondExtension;
            File.Delete(fileName);
            File.Delete(secondFileName);
        }
    }
}
