/*
 * Reads one configuration from its XML element. Id, Name and Selected must be present. Settings
 * start from the defaults and are overwritten by the settings element only when that element
 * exists.
 */
using System.Linq;
using System.Xml.Linq;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils.AssocHandling
{
    /// <summary>One synchronization configuration as stored in the association XML.</summary>
    public class Configuration : IConfiguration
    {
        public const string StringForConfigurations = "Configurations";
        public const string StringForConfiguration = "Configuration";
        public const string StringForName = "Name";
        public const string StringForId = "Id";
        public const string StringForSelected = "Selected";
        public const string StringForConfigurationSettings = "ConfigurationSettings";
        public const string DefaultConfigurationId = "DefaultConfiguration";

        public Configuration(XElement configurationNode)
        {
            // A missing Id, Name or Selected element throws here. Selected must parse as a bool,
            // such as "true" or "False".
            Id = configurationNode.Element(StringForId).Value;
            Name = configurationNode.Element(StringForName).Value;
            Selected = bool.Parse(configurationNode.Element(StringForSelected).Value);
            // Defaults are set first so that a configuration stored without a settings element
            // still has settings.
            Settings = ConfigurationSettings.CreateDefaultSettings();
            var settingsNode = configurationNode.Element(StringForConfigurationSettings);
            if (settingsNode != null)
            {
                Settings.FromXml(settingsNode);
            }
        }

        public ConfigurationSettings Settings { get; set; }

        public string Id { get; }

        public string Name { get; set; }

        public bool Selected { get; set; }
    }
}
