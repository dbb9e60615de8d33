/*
 * Builds the sample project in memory and, on request, stores a synchronization configuration in
 * it. Create adds elements in dependency order: levels before the rooms, walls and views placed on
 * them, wall types and family symbols before their instances, and the curtain wall before its
 * panels; with a configuration it then fills default settings with ids of those elements and
 * passes them to StoreConfiguration. StoreConfiguration wraps the settings in an Associativity
 * XML, sets it on the static AssocHandler.XMLAssocInformation around the call to
 * ExtensibleStorageHandler and clears it again. Box turns two corners into a bounding box.
 */
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using LiveLinkForRevitUtils;
using LiveLinkForRevitUtils.AssocHandling;
using RENNETOR.LiveLink.Revit.Interfaces;
using RENNETOR.LiveLink.Revit.Utils.ExtensibleStorageHandling;

namespace RevitHost
{
    /// <summary>
    /// The model the host opens: levels "Level 1" (0 ft) and "Level 2" (10 ft); on Level 1 the
    /// rooms "Office 1" and "Office 2", on Level 2 "Meeting 3"; walls around the offices, a
    /// curtain wall with two panels, a floor, two windows and a mass; a 3D view and a plan per
    /// level; project information parameters Building Height (Data), Occupancy (Energy
    /// Analysis) and Architect (Identity Data); a site location. With a configuration, the
    /// document also holds synchronization settings as the dialog's OK stores them: the offices,
    /// the windows and the mass, active.
    /// </summary>
    public static class SampleModel
    {
        public static Document Create(Application application, bool withConfiguration)
        {
            var doc = application.NewProjectDocument();
            doc.Title = "Sample";
            var level1 = doc.Add(new Level("Level 1", 0));
            var level2 = doc.Add(new Level("Level 2", 10));
            // Boxes are given as lower and upper corners: Office 1 spans x 0 to 10 and Office 2 x
            // 10 to 20, both y 0 to 10 and z 0 to 10, while Meeting 3 covers both from z 10 to 20,
            // level with Level 2.
            var office1 = doc.Add(new Room("Office 1", level1, Box(0, 0, 0, 10, 10, 10)));
            var office2 = doc.Add(new Room("Office 2", level1, Box(10, 0, 0, 20, 10, 10)));
            doc.Add(new Room("Meeting 3", level2, Box(0, 0, 10, 20, 10, 20)));

            var basic = doc.Add(new WallType("Basic Wall", "Generic 200mm"));
            var curtainType = doc.Add(new WallType("Curtain Wall", "Storefront"));
            // The South and West walls lie just outside the offices, 0.5 thick, touching y = 0 and
            // x = 0; the curtain wall closes the north side from y 10 to 10.2.
            doc.Add(new Wall("South", basic, level1, Box(0, -0.5, 0, 20, 0, 10)));
            doc.Add(new Wall("West", basic, level1, Box(-0.5, 0, 0, 0, 10, 10)));
            var curtain = doc.Add(new Wall("North", curtainType, level1, Box(0, 10, 0, 20, 10.2, 10)) { CurtainGrid = new CurtainGrid() });
            var panelSymbol = doc.Add(new FamilySymbol("System Panel", "Glazed", BuiltInCategory.OST_CurtainWallPanels));
            // For i = 0 the panel spans x 0 to 10 and is named Panel 1, for i = 1 x 10 to 20 and
            // Panel 2; each is tied to the curtain wall both ways, by HostId and in the grid's
            // PanelIds.
            for (int i = 0; i < 2; i++)
            {
                var panel = doc.Add(new FamilyInstance("Panel " + (i + 1), panelSymbol, level1, Box(10 * i, 10, 0, 10 * i + 10, 10.2, 10)) { HostId = curtain.Id });
                curtain.CurtainGrid.PanelIds.Add(panel.Id);
            }

            doc.Add(new Element("Floor", BuiltInCategory.OST_Floors, Box(0, 0, -1, 20, 10, 0)) { LevelId = level1.Id });
            var windowSymbol = doc.Add(new FamilySymbol("Fixed", "0915 x 1220mm", BuiltInCategory.OST_Windows));
            // Both windows sit inside the South wall's box, from z 3 to 7, one in front of each
            // office.
            var window1 = doc.Add(new FamilyInstance("Window 1", windowSymbol, level1, Box(3, -0.5, 3, 6, 0, 7)));
            var window2 = doc.Add(new FamilyInstance("Window 2", windowSymbol, level1, Box(13, -0.5, 3, 16, 0, 7)));
            var massSymbol = doc.Add(new FamilySymbol("Mass", "Block", BuiltInCategory.OST_Mass));
            // The mass has no level and stands apart from the building at x 30 to 40, 30 high.
            var mass = doc.Add(new FamilyInstance("Mass 1", massSymbol, null, Box(30, 0, 0, 40, 10, 30)));

            var view3D = doc.Add(new View3D("{3D}", new ViewOrientation3D(new XYZ(5, 5, 5), XYZ.BasisZ, XYZ.BasisX)));
            view3D.SetCategoryHidden(new ElementId(BuiltInCategory.OST_Mass), true);
            doc.Add(new View("Level 1", ViewType.FloorPlan, level1));
            doc.Add(new View("Level 2", ViewType.FloorPlan, level2));

            doc.ProjectInformation.AddParameter(new Parameter("Building Height", BuiltInParameterGroup.PG_DATA, 20.0));
            doc.ProjectInformation.AddParameter(new Parameter("Occupancy", BuiltInParameterGroup.PG_ENERGY_ANALYSIS, 12));
            doc.ProjectInformation.AddParameter(new Parameter("Architect", BuiltInParameterGroup.PG_IDENTITY_DATA, "N. N."));
            // Revit takes latitude and longitude in radians.
            doc.SiteLocation.Latitude = 0.9;
            doc.SiteLocation.Longitude = 0.2;
            doc.SiteLocation.TimeZone = 1;

            if (withConfiguration)
            {
                var settings = ConfigurationSettings.CreateDefaultSettings();
                // Levels and categories are kept as integer ids, rooms and elements as UniqueId
                // strings.
                settings.SelectedLevels.Add(level1.Id.IntegerValue);
                settings.SelectedRooms.AddRange(new[] { office1.UniqueId, office2.UniqueId });
                settings.SelectedCategories.Add((int)BuiltInCategory.OST_Windows);
                settings.SelectedElements.AddRange(new[] { window1.UniqueId, window2.UniqueId });
                settings.CreateCategorySelections.Add((int)BuiltInCategory.OST_Windows);
                settings.MassSynchronization.Synchronize = true;
                // Called after every element has been added, so the query runs over the finished
                // model.
                settings.MassSynchronization.MassElements = new MassUtils(doc).GetMasses().ToList();
                StoreConfiguration(doc, "Offices", settings);
            }

            return doc;
        }

        /// <summary>Stores one active configuration in the document, as the dialog's OK does.</summary>
        public static void StoreConfiguration(Document doc, string name, ConfigurationSettings settings)
        {
            AssocHandler.XMLAssocInformation = new XDocument(new XElement("Associativity", new XElement(Configuration.StringForConfigurations,
                new XElement(Configuration.StringForConfiguration,
                    new XElement(Configuration.StringForName, name),
                    new XElement(Configuration.StringForId, System.Guid.NewGuid().ToString()),
                    new XElement(Configuration.StringForSelected, bool.TrueString),
                    settings.ToXml(),
                    SynchronizationOptions.GetDefaultSynchronizationOptions()))));
            ExtensibleStorageHandler.StoreSynchronizationSettings(doc, true);
            // Clearing the static afterwards leaves no configuration behind for later callers.
            AssocHandler.XMLAssocInformation = null;
        }

        /// <summary>The conceptual mass template under the folder, as an installation has it.</summary>
        public static void CreateFamilyTemplates(Application application, string folder)
        {
            application.FamilyTemplatePath = Path.Combine(folder, "Family Templates");
            // The Conceptual Mass folder is made first, since File.WriteAllText does not create
            // folders; the file holds only a line of text.
            Directory.CreateDirectory(Path.Combine(application.FamilyTemplatePath, "Conceptual Mass"));
            File.WriteAllText(Path.Combine(application.FamilyTemplatePath, "Conceptual Mass", "Metric Mass.rft"), "conceptual mass template");
        }

        private static BoundingBoxXYZ Box(double x0, double y0, double z0, double x1, double y1, double z1)
        {
            return new BoundingBoxXYZ(new XYZ(x0, y0, z0), new XYZ(x1, y1, z1));
        }
    }
}
