using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils.AssocHandling
{
    /// <summary>
    /// The association state of the link: the association XML (configurations, last
    /// synchronization, face label count, the elements' face labels), the configurations read from
    /// it, the elements mapped by the current synchronization and the face label counter.
    /// </summary>
    public static class AssocHandler
    {
        private static XDocument xmlAssocInformation;
        private static int faceLabelCounter;

        /// <summary>Setting the XML also reads its configurations.</summary>
        public static XDocument XMLAssocInformation
        {
            get
            {
                return xmlAssocInformation;
            }

            set
            {
                xmlAssocInformation = value;
                Configurations.Clear();
                if (value != null)
                {
                    foreach (var node in value.Descendants(Configuration.StringForConfiguration))
                    {
                        var configuration = new Configuration(node);
                        Configurations[configuration.Id] = configuration;
                    }
                }
            }
        }

        public static Dictionary<string, Configuration> Configurations { get; } = new Dictionary<string, Configuration>();

        public static Dictionary<string, ElementAssocInfo> ElementAssocInfos { get; } = new Dictionary<string, ElementAssocInfo>();

        public static Dictionary<string, ElementAssocInfo> SpatialElementAssocInfos { get; } = new Dictionary<string, ElementAssocInfo>();

        public static Dictionary<string, ElementAssocInfo> EnergySurfaceAssocInfos { get; } = new Dictionary<string, ElementAssocInfo>();

        public static Dictionary<string, ElementAssocInfo> EnergyOpeningAssocInfos { get; } = new Dictionary<string, ElementAssocInfo>();

        public static Dictionary<string, ElementAssocInfo> SurfaceAssocInfos { get; } = new Dictionary<string, ElementAssocInfo>();

        public static SpatialElementsBoundaryAdjacency SpatialElementBoundaryAdjacency { get; set; }

        public static DateTime LastSynchronization { get; set; }

        public static ILogger Logger { get; set; }

        public static BIMChangeHandler BIMChangeHandler { get; } = new BIMChangeHandler();

        public static void InititializeFaceLabelCounter(int lastFaceLabel)
        {
            faceLabelCounter = lastFaceLabel;
        }

        public static int GetNewFaceLabelValue()
        {
            return ++faceLabelCounter;
        }

        /// <summary>The configuration used while none is stored: all default settings, active.</summary>
        public static XElement GetDefaultConfiguration()
        {
            return new XElement(Configuration.StringForConfiguration,
                new XElement(Configuration.StringForName, "Default Configuration"),
                new XElement(Configuration.StringForId, Configuration.DefaultConfigurationId),
                new XElement(Configuration.StringForSelected, bool.TrueString),
                ConfigurationSettings.CreateDefaultSettings().ToXml(),
                SynchronizationOptions.GetDefaultSynchronizationOptions());
        }

        /// <summary>
        /// Rebuilds the XML from the current state: the configurations it holds (the default one
        /// when it holds none), the last synchronization, the face label count and every mapped
        /// element.
        /// </summary>
        public static void CreateXmlAssocInformation()
        {
            var configurations = xmlAssocInformation?.Descendants(Configuration.StringForConfigurations).FirstOrDefault();
            if (configurations == null)
            {
                configurations = new XElement(Configuration.StringForConfigurations, GetDefaultConfiguration());
            }

            var elements = new XElement("Elements",
                ElementAssocInfos.Values.Concat(SpatialElementAssocInfos.Values).Concat(EnergySurfaceAssocInfos.Values)
                    .Concat(EnergyOpeningAssocInfos.Values).Concat(SurfaceAssocInfos.Values).Select(eai => eai.ToXml()));

            XMLAssocInformation = new XDocument(new XElement("Associativity",
                new XElement("LastSynchronization", LastSynchronization.ToString("o")),
                new XElement("LastFaceLabelCount", faceLabelCounter),
                new XElement(configurations),
                elements));
        }
    }

    /// <summary>The model changes tracked since the last synchronization.</summary>
    public class BIMChangeHandler
    {
        public HashSet<string> ChangedElements { get; } = new HashSet<string>();

        public void ClearTrackedChanges()
        {
            ChangedElements.Clear();
        }
    }
}
