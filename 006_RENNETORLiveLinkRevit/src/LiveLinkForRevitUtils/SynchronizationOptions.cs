/*
 * Holds a synchronization's export flags and parameter groups, and writes five of the flags to
 * XML.
 */
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    /// <summary>
    /// The export options of a synchronization, and the folder the export writes to (the temp
    /// folder's RENNETOR_LiveLink_Revit, unless set).
    /// </summary>
    public class SynchronizationOptions : ISynchronizationOptions
    {
        /// <summary>
        /// Static: setting it changes MappingOutput for every instance, because that property reads
        /// this value on each call.
        /// </summary>
        public static string ExportFolder { get; set; } = Path.Combine(Path.GetTempPath(), "rennetor_livelink_revit");

        /// <summary>
        /// Both this and ExportMapping have private setters and are never assigned here, so they
        /// read true.
        /// </summary>
        public bool ExportEnergyAnalys { get; private set; } = true;

        public bool ExportMapping { get; private set; } = true;

        public string MappingOutput => ExportFolder;

        public bool ExportMullions { get; set; } = true;

        public bool IncludeShadingSurfaces { get; set; }

        public bool SimplyCurtainSystems { get; set; }

        public bool SynchronizeMaterialSelections { get; set; }

        public bool SynchronizeElementTypeSelections { get; set; }

        /// <summary>Labels of the parameter groups whose parameters go to the simulation side.</summary>
        public List<string> ParameterGroupsToInclude { get; set; } = new List<string> { "DATA", "ENERGY ANALYSIS" };

        public XElement ToXml()
        {
            // Only these five flags are written. ExportEnergyAnalys, ExportMapping and
            // ParameterGroupsToInclude are not, and booleans come out as lower-case true or false.
            return new XElement("SynchronizationOptions",
                new XElement("ExportMullions", ExportMullions),
                new XElement("IncludeShadingSurfaces", IncludeShadingSurfaces),
                new XElement("SimplyCurtainSystems", SimplyCurtainSystems),
                new XElement("SynchronizeMaterialSelections", SynchronizeMaterialSelections),
                new XElement("SynchronizeElementTypeSelections", SynchronizeElementTypeSelections));
        }

        public static XElement GetDefaultSynchronizationOptions()
        {
            // A fresh instance supplies the defaults: ExportMullions is true and the other four
            // are false.
            return new SynchronizationOptions().ToXml();
        }
    }
}
