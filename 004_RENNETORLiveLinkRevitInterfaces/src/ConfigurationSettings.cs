/*
 * Holds synchronization choices and converts them to and from a ConfigurationSettings XML element.
 * The choices are flags for what to synchronize and which selections to create, ID lists of
 * selected rooms, levels, categories and elements, and mass and view sub-settings. Instances come
 * only from the static factories CreateDefaultSettings, CreateSettings and CopySettings, because
 * the constructor is private. FromXml overwrites the flags and appends list entries from a stored
 * node, and ToXml writes the same element names back. CompileElementsForSynchronization hands the
 * selected IDs and the mass and view settings to an IConfigurationSettingsElementsCompiler and
 * keeps that compiler as CompiledElements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace RENNETOR.LiveLink.Revit.Interfaces
{
    public interface IBuiltInParameterGroup
    {
        bool IsIdentityDataParameter { get; }
    }

    public interface ICategoryInfo
    {
        string Name { get; set; }

        int CategoryId { get; set; }

        bool CreateSelections { get; set; }

        bool Enabled { get; set; }
    }

    public interface IConfigurationSettings
    {
        IViewSynchronization ViewSynchronization { get; set; }

        bool SynchronizeSurfaceOpenings { get; }

        bool SynchronizeSurfaceRoomBoundingElements { get; }

        /// <summary>
        /// ConfigurationSettings implements this by feeding selected rooms and elements into the
        /// given compiler and storing it as CompiledElements; the ref argument is never reassigned
        /// there.
        /// </summary>
        void CompileElementsForSynchronization(ref IConfigurationSettingsElementsCompiler configurationSettingsElementsCompiler);

        /// <summary>
        /// Stays null until CompileElementsForSynchronization has run on the instance; CopySettings
        /// hands the same compiler reference to copies.
        /// </summary>
        IConfigurationSettingsElementsCompiler CompiledElements { get; }

        RoomExtension RoomExtension { get; }

        bool SynchronizeElements { get; set; }

        bool SynchronizeRoomBoundingElements { get; }

        bool SynchronizeRoomInteriorWalls { get; }

        bool InteriorWallsAsSurfaces { get; set; }

        bool CreateBoundarySelections { get; }

        bool CreateElementsSelections { get; }

        List<string> SelectedElements { get; }

        List<int> SelectedCategories { get; }

        List<string> SelectedRooms { get; }

        List<int> SelectedLevels { get; }

        /// <summary>
        /// Pairs an element ID string with the DetailLevel chosen for it; ToXml writes each pair as
        /// an Element node with ID and DetailLevel children.
        /// </summary>
        List<System.Tuple<string, DetailLevel>> SelectedElementDetails { get; }

        List<int> CreateCategorySelections { get; set; }

        List<string> CreateElementSelections { get; set; }

        IMassSynchronization MassSynchronization { get; set; }

        XElement ToXml();

        void FromXml(XElement settingsNode);
    }

    /// <summary>
    /// Filled by ConfigurationSettings.CompileElementsForSynchronization, which calls AddRooms and
    /// AddElements only when their inputs are non-empty and always sets both sub-settings.
    /// </summary>
    public interface IConfigurationSettingsElementsCompiler
    {
        bool ContainsElementsForSynchronization { get; }

        ISpatialElementsBoundaryAdjacency SpatialElementsBoundaryAdjacency { get; }

        List<string> SpatialElementsIds { get; set; }

        void AddRooms(List<string> selectedRooms, List<int> selectedLevels);

        void AddElements(List<string> SelectedElements, List<int> SelectedCategories, List<Tuple<string, DetailLevel>> SelectedElementDetails, List<string> createElementSelections, List<int> createCategorySelections);

        IMassSynchronization MassSynchronization { get; set; }

        IViewSynchronization ViewSynchronization { get; set; }
    }

    public interface IMassElementForExport
    {
        int ElementId { get; set; }

        bool CreateSelection { get; set; }

        string UniqueId { get; set; }
    }

    public interface IMassSynchronization
    {
        IList<IMassElementForExport> MassElements { get; set; }

        bool Synchronize { get; set; }

        bool SynchronizeMassFloors { get; set; }

        bool CreateSelections { get; set; }
    }

    public interface IMassUtils
    {
        IEnumerable<IMassElementForExport> GetMasses();
    }

    /// <summary>
    /// Stored in XML by member name through ToString and read back with Enum.Parse, so renaming a
    /// member makes saved settings fail to load with an ArgumentException.
    /// </summary>
    public enum DetailLevel
    {
        BoundingBox,

        Original,
    }

    public class ConfigurationSettings : IConfigurationSettings
    {
        public static ConfigurationSettings CreateDefaultSettings()
        {
            // default(RoomExtension) is the enum's zero value, so the default room extension is
            // whichever member is numbered 0.
            var wallExtension = default(RoomExtension);
            // A fresh mass sub-setting has every flag false and an empty mass list.
            IMassSynchronization massSynchronization = new MassSynchronizationImplementer();

            bool synchronizeElements = true;
            bool synchronizeRoomBoundingElements = true;
            bool synchronizeSurfaceRoomBoundingElements = false;
            bool synchronizeSurfaceOpenings = true;
            bool synchronizeRoomInteriorWalls = true;
            bool interiorWallsAsSurfaces = false;
            bool createBoundarySelections = true;
            bool createElementsSelections = true;

            var roomIds = new List<string>();
            List<int> levelIDs = new List<int>();
            var elementsIds = new List<string>();
            var categoryIds = new List<int>();
            var details = new List<Tuple<string, DetailLevel>>();
            var selectionCategories = new List<int>();
            // Both names point to one list, and only createSelectionCategories reaches the
            // constructor, so the alias has no further effect.
            var createSelectionCategories = selectionCategories;
            var elementSelections = new List<string>();

            // The view settings start with selections on and view sync off, holding the one empty
            // placeholder view that the ViewSynchronizationImplementer constructor seeds.
            return new ConfigurationSettings(
                wallExtension, 
                synchronizeElements,
                synchronizeRoomBoundingElements,
                synchronizeSurfaceRoomBoundingElements,
                synchronizeSurfaceOpenings,
                synchronizeRoomInteriorWalls,
                interiorWallsAsSurfaces,
                createBoundarySelections,
                createElementsSelections,
                elementsIds,
                categoryIds,
                roomIds,
                levelIDs,
                details,
                createSelectionCategories,
                elementSelections,
                massSynchronization,
                new ViewSynchronizationImplementer() { CreateSelections = true, SynchronizeView = false });
        }

        /// <summary>
        /// With shallowCopy true, the copy shares every list and the mass and view objects with the
        /// source, so a change through either instance shows in both. The deep path gives the copy
        /// its own lists and sub-settings, but the items inside them are still the same object
        /// references. CompiledElements is shared in both paths. The deep path needs non-null lists
        /// and sub-settings on the source, or it throws NullReferenceException or
        /// ArgumentNullException.
        /// </summary>
        public static ConfigurationSettings CopySettings(ConfigurationSettings settings, bool shallowCopy = false)
        {
            // MemberwiseClone copies field values only, including the private massSynchronization
            // field, so until the steps below replace them both instances point to the same lists.
            var newSettings = (ConfigurationSettings)settings.MemberwiseClone();

            if (shallowCopy)
            {
                return newSettings;
            }

            // Each list is rebuilt as a new List holding the source's entries in order, so adding
            // to or clearing a list on the copy leaves the source untouched.
            newSettings.CreateCategorySelections = new List<int>();
            newSettings.CreateCategorySelections.AddRange(settings.CreateCategorySelections);

            newSettings.CreateElementSelections = new List<string>();
            newSettings.CreateElementSelections.AddRange(settings.CreateElementSelections);

            newSettings.SelectedElementDetails = new List<Tuple<string, DetailLevel>>();
            newSettings.SelectedElementDetails.AddRange(settings.SelectedElementDetails);

            newSettings.SelectedCategories = new List<int>();
            newSettings.SelectedCategories.AddRange(settings.SelectedCategories);

            newSettings.SelectedElements = new List<string>();
            newSettings.SelectedElements.AddRange(settings.SelectedElements);

            newSettings.SelectedLevels = new List<int>();
            newSettings.SelectedLevels.AddRange(settings.SelectedLevels);

            newSettings.SelectedRooms = new List<string>();
            newSettings.SelectedRooms.AddRange(settings.SelectedRooms);

            var massElements = new List<IMassElementForExport>();
            massElements.AddRange(settings.MassSynchronization.MassElements);

            // A new implementer replaces the cloned reference; its MassElements list is new but
            // holds the source's mass element objects.
            newSettings.MassSynchronization = new MassSynchronizationImplementer
            {
                Synchronize = settings.MassSynchronization.Synchronize,
                SynchronizeMassFloors = settings.MassSynchronization.SynchronizeMassFloors,
                CreateSelections = settings.MassSynchronization.CreateSelections,
                MassElements = massElements
            };

            // The constructor seeds one empty placeholder view, and Clear removes it so that
            // SelectedView holds exactly the source's views. For example, a source with views A
            // and B gives a copy with [A, B] rather than [placeholder, A, B].
            newSettings.ViewSynchronization = new ViewSynchronizationImplementer();
            newSettings.ViewSynchronization.SelectedView.Clear();
            newSettings.ViewSynchronization.SynchronizeView = settings.ViewSynchronization.SynchronizeView;

            foreach (var view in settings.ViewSynchronization.SelectedView)
            {
                newSettings.ViewSynchronization.SelectedView.Add(view);
            }
            
            newSettings.ViewSynchronization.CreateSelections = settings.ViewSynchronization.CreateSelections;

            return newSettings;
        }

        /// <summary>
        /// Public entry point to the private constructor. Every list and both sub-setting objects
        /// are stored as passed, not copied, so the caller's later changes to those lists show up
        /// in the settings.
        /// </summary>
        public static ConfigurationSettings CreateSettings(
        RoomExtension wallExtension,
            bool synchronizeElements,
            bool synchronizeRoomBoundingElements,
            bool synchronizeSurfacesForRoomBoundingElements,
            bool synchronizeSurfacesForOpenings,
            bool synchronizeRoomInteriorWalls,
            bool interiorWallsAsSurfaces,
            bool createBoundarySelections,
            bool createElementsSelections,
            List<string> selectedElements,
            List<int> selectedCategories,
            List<string> selectedRooms,
            List<int> selectedLevels,
            List<Tuple<string, DetailLevel>> selectedElementDetails,
            List<int> createSelectionCategories,
            List<string> createSelectionsForElements,
            IMassSynchronization massSynchronization,
            IViewSynchronization viewSynchronization)
        {
            IMassSynchronization defaultMassSync = massSynchronization;

            return new ConfigurationSettings(
                wallExtension, 
                synchronizeElements,
                synchronizeRoomBoundingElements,
                synchronizeSurfacesForRoomBoundingElements,
                synchronizeSurfacesForOpenings,
                synchronizeRoomInteriorWalls,
                interiorWallsAsSurfaces,
                createBoundarySelections,
                createElementsSelections,
                selectedElements,
                selectedCategories,
                selectedRooms,
                selectedLevels,
                selectedElementDetails,
                createSelectionCategories,
                createSelectionsForElements,
                defaultMassSync,
                viewSynchronization);
        }

        /// <summary>
        /// Flags start false and MassElements starts as an empty list, so ToXml can iterate the
        /// list on a fresh instance.
        /// </summary>
        public class MassSynchronizationImplementer : IMassSynchronization
        {
            public MassSynchronizationImplementer()
            {
                MassElements = new List<IMassElementForExport>();
            }

            public IList<IMassElementForExport> MassElements { get; set; }

            public bool Synchronize { get; set; }

            public bool CreateSelections { get; set; }

            public bool SynchronizeMassFloors { get; set; }
        }

        public class ViewSynchronizationImplementer : IViewSynchronization
        {
            public ViewSynchronizationImplementer()
            {
                // Seeds one view whose Name and UniqueId are null. ToXml writes it as an empty
                // SelectedView node, and CopySettings discards it, as does FromXml when a
                // ViewSynchronization node exists.
                SelectedView = new List<IViewInfo>() { new ViewForSynchronizationImplementer() };
            }

            public bool SynchronizeView { get; set; }
            public bool CreateSelections { get; set; }
            public IList<IViewInfo> SelectedView { get; set; }
        }

        public class MassElementForExportImplementer : IMassElementForExport
        {
            /// <summary>
            /// Builds a mass entry from three XML strings. bool.Parse accepts true or false in any
            /// letter case, and int.Parse needs a decimal Int32; otherwise FormatException or
            /// OverflowException is thrown. createSelection is parsed first.
            /// </summary>
            public MassElementForExportImplementer(string elementId, string uniqueId, string createSelection)
            {
                CreateSelection = bool.Parse(createSelection);
                UniqueId = uniqueId;
                ElementId = int.Parse(elementId);
            }

            public int ElementId { get; set; }

            public string UniqueId { get; set; }

            public bool CreateSelection { get; set; }
        }

        /// <summary>
        /// Properties with private setters change only through the constructor and FromXml; the
        /// public-setter ones can also be changed by callers after creation.
        /// </summary>
        public RoomExtension RoomExtension { get; private set; }

        public bool SynchronizeElements { get; set; }

        public bool SynchronizeRoomBoundingElements { get; private set; }

        public bool SynchronizeSurfaceRoomBoundingElements { get; private set; }

        public bool SynchronizeSurfaceOpenings { get; private set; }

        public bool SynchronizeRoomInteriorWalls { get; private set; }

        public bool InteriorWallsAsSurfaces { get; set; }

        public bool CreateBoundarySelections { get; private set; }

        public bool CreateElementsSelections { get; private set; }

        public List<string> SelectedElements { get; private set; }

        public List<int> SelectedCategories { get; private set; }

        public List<string> SelectedRooms { get; private set; }

        public List<int> SelectedLevels { get; private set; }

        public List<Tuple<string, DetailLevel>> SelectedElementDetails { get; private set; }

        public List<int> CreateCategorySelections { get; set; }

        public List<string> CreateElementSelections { get; set; }

        public IViewSynchronization ViewSynchronization { get; set; }

        public IConfigurationSettingsElementsCompiler CompiledElements { get; private set; }

        /// <summary>
        /// The constructor always replaces this initial value with whatever it is given, null
        /// included.
        /// </summary>
        private IMassSynchronization massSynchronization = new MassSynchronizationImplementer();

        /// <summary>
        /// Used only by CreateDefaultSettings and CreateSettings; it stores references without
        /// checking them for null.
        /// </summary>
        private ConfigurationSettings(
            RoomExtension wallExtension,
            bool synchronizeElements,
            bool synchronizeRoomBoundingElements,
            bool synchronizeSurfacesForRoomBoundingElements,
            bool synchronizeSurfaceOpenings,
            bool synchronizeRoomInteriorWalls,
            bool interiorWallsAsSurfaces,
            bool createBoundarySelections,
            bool createElementsSelections,
            List<string> selectedElements,
            List<int> selectedCategories,
            List<string> selectedRooms,
            List<int> selectedLevels,
            List<Tuple<string, DetailLevel>> selectedElementDetails,
            List<int> createCategorySelections,
            List<string> createElementSelections,
            IMassSynchronization massSynchronization,
            IViewSynchronization viewSynchronization)
        {
            this.MassSynchronization = massSynchronization;
            this.SynchronizeElements = synchronizeElements;
            this.CreateElementSelections = createElementSelections;
            this.CreateCategorySelections = createCategorySelections;
            this.SelectedElementDetails = selectedElementDetails;
            this.SelectedLevels = selectedLevels;
            this.SelectedRooms = selectedRooms;
            this.SelectedCategories = selectedCategories;
            this.SelectedElements = selectedElements;
            this.CreateElementsSelections = createElementsSelections;
            this.CreateBoundarySelections = createBoundarySelections;
            this.SynchronizeRoomInteriorWalls = synchronizeRoomInteriorWalls;
            this.InteriorWallsAsSurfaces = interiorWallsAsSurfaces;
            this.SynchronizeSurfaceOpenings = synchronizeSurfaceOpenings;
            this.SynchronizeRoomBoundingElements = synchronizeRoomBoundingElements;
            this.SynchronizeSurfaceRoomBoundingElements = synchronizeSurfacesForRoomBoundingElements;

            this.RoomExtension = wallExtension;
            this.ViewSynchronization = viewSynchronization;
        }

        /// <summary>
        /// Creates a xml element with all the data contained in this instance.
        /// </summary>
        public XElement ToXml()
        {
            // selected elements detail
            var detailsNode = new XElement("SelectedElementDetails");

            // Each detail tuple becomes an Element node; for example, the pair (abc, BoundingBox)
            // gives an ID child holding abc and a DetailLevel child holding BoundingBox.
            foreach (var elementDetail in this.SelectedElementDetails)
            {
                var detailNode = new XElement(
                    "Element",
                    new XElement("ID", elementDetail.Item1),
                    new XElement("DetailLevel", elementDetail.Item2.ToString()));

                detailsNode.Add(detailNode);
            }

            // Element names must match the ones FromXml reads, including the spelling
            // SyncrhonizeRoomInteriorWalls, or saved settings stop loading. Bools are written as
            // lowercase true or false. Each ID list is joined by Aggregate starting from the empty
            // string with format {0} {1}, so every entry gains a leading space: levels [3, 7] give
            // " 3 7", and an empty list gives an empty element. Entries must contain no spaces to
            // split back whole.
            var settingsNode =
                new XElement(
                    "ConfigurationSettings",

                    // element synchronization
                    new XElement("SynchronizeElements", this.SynchronizeElements),
                    // element selections
                    new XElement("CreateElementsSelections", this.CreateElementsSelections),
                    // boundary selections
                    new XElement("CreateBoundarySelections", this.CreateBoundarySelections),
                    // synchronize room interior walls
                    new XElement("SyncrhonizeRoomInteriorWalls", this.SynchronizeRoomInteriorWalls),
                    // interior walls as surfaces
                    new XElement("InteriorWallsAsSurfaces", this.InteriorWallsAsSurfaces),

                    // include openings
                    new XElement("SynchronizeSurfaceOpenings", this.SynchronizeSurfaceOpenings),
                    // room bounding elements
                    new XElement("SynchronizeRoomBoundingElements", this.SynchronizeRoomBoundingElements),

                    // surfaces for room bounding elements
                    new XElement("SynchronizeSurfacesForRoomBoundingElements", this.SynchronizeSurfaceRoomBoundingElements),

                    // wall extension
                    new XElement("RoomExtension", this.RoomExtension.ToString()),

                    // create element selections
                    new XElement("CreateElementSelections", this.CreateElementSelections.Aggregate(string.Empty, (values, next) => string.Format("{0} {1}", values, next))),

                    new XElement("CreateCategorySelections", this.CreateCategorySelections.Aggregate(string.Empty, (values, next) => string.Format("{0} {1}", values, next))),

                    // selected elements detail
                    detailsNode,

                    // selected levels
                    new XElement("SelectedLevels", this.SelectedLevels.Aggregate(string.Empty, (values, next) => string.Format("{0} {1}", values, next))),

                    // selected rooms
                    new XElement("SelectedRooms", this.SelectedRooms.Aggregate(string.Empty, (values, next) => string.Format("{0} {1}", values, next))),

                    // selected categories
                    new XElement("SelectedCategories", this.SelectedCategories.Aggregate(string.Empty, (values, next) => string.Format("{0} {1}", values, next))),

                    // selected elements
                    new XElement("SelectedElements", this.SelectedElements.Aggregate(string.Empty, (values, next) => string.Format("{0} {1}", values, next))));

            // Mass flags are read through the massSynchronization field and mass entries through
            // the MassSynchronization property. Both are the same object, which must be non-null
            // here.
            var massesNode = new XElement(
                "Masses",
                new XElement("Synchronize", massSynchronization.Synchronize),
                new XElement("SynchronizeMassFloors", massSynchronization.SynchronizeMassFloors),
                new XElement("CreateSelections", massSynchronization.CreateSelections));

            // Each mass becomes a Mass node whose ElementId, UniqueId and CreateSelection children
            // are the three strings MassElementForExportImplementer parses back.
            foreach (var massElement in this.MassSynchronization.MassElements)
            {
                var massElementNode = new XElement(
                    "Mass",
                    new XElement("ElementId", massElement.ElementId),
                    new XElement("UniqueId", massElement.UniqueId),
                    new XElement("CreateSelection", massElement.CreateSelection));

                massesNode.Add(massElementNode);
            }

            settingsNode.Add(massesNode);

            var viewSynchronization = new XElement("ViewSynchronization");

            // ViewSynchronization must be non-null here; only its SelectedView list is
            // null-checked below.
            var view = new XElement("SynchronizeView", this.ViewSynchronization.SynchronizeView);
            var createSelection = new XElement("CreateSelections", this.ViewSynchronization.CreateSelections);
            var selectedViews = new XElement("SelectedViews");
            // A null or empty SelectedView list yields an empty SelectedViews node. Null entries
            // are skipped, and an entry with a null or empty Name becomes a childless SelectedView
            // node, so its UniqueId is dropped too.
            if (this.ViewSynchronization.SelectedView != null && this.ViewSynchronization.SelectedView.Any())
            {
                foreach (var selectedView in this.ViewSynchronization.SelectedView)
                {
                    if (selectedView != null)
                    {
                        var viewNode = new XElement("SelectedView");
                        if (!string.IsNullOrEmpty(selectedView.Name))
                        {

                            viewNode.Add(new XElement("Name", selectedView.Name));
                            viewNode.Add(new XElement("UniqueId", selectedView.UniqueId));

                        }
                        selectedViews.Add(viewNode);
                    }

                }
            }

            // The child order is SynchronizeView, SelectedViews, CreateSelections; FromXml looks
            // children up by name, so this order does not affect loading.
            viewSynchronization.Add(view);
            viewSynchronization.Add(selectedViews);
            viewSynchronization.Add(createSelection);

            settingsNode.Add(viewSynchronization);

            return settingsNode;
        }

        /// <summary>
        /// Creates the settings on the node from XElement.
        /// </summary>
        /// <param name="settingsNode">The settings node to create the data from.</param>
        public void FromXml(XElement settingsNode)
        {
            // Each lookup from here to the Masses node expects the child to exist, or .Value
            // throws NullReferenceException. A malformed bool, enum or int throws from its Parse
            // call, and any fields set before the failure stay changed.
            this.SynchronizeElements = bool.Parse(settingsNode.Element("SynchronizeElements").Value);

            this.CreateElementsSelections = bool.Parse(settingsNode.Element("CreateElementsSelections").Value);

            this.CreateBoundarySelections = bool.Parse(settingsNode.Element("CreateBoundarySelections").Value);

            // Reads the same spelling ToXml writes.
            this.SynchronizeRoomInteriorWalls = bool.Parse(settingsNode.Element("SyncrhonizeRoomInteriorWalls").Value);

            this.InteriorWallsAsSurfaces = bool.Parse(settingsNode.Element("InteriorWallsAsSurfaces").Value);

            this.SynchronizeSurfaceOpenings = bool.Parse(settingsNode.Element("SynchronizeSurfaceOpenings").Value);

            this.SynchronizeRoomBoundingElements = bool.Parse(settingsNode.Element("SynchronizeRoomBoundingElements").Value);

            this.SynchronizeSurfaceRoomBoundingElements = bool.Parse(settingsNode.Element("SynchronizeSurfacesForRoomBoundingElements").Value);

            this.RoomExtension = (RoomExtension)System.Enum.Parse(typeof(RoomExtension), settingsNode.Element("RoomExtension").Value);

            // Entries are appended to the existing lists, which are not cleared first and must be
            // non-null. Loading into settings that already hold entries therefore duplicates them:
            // SelectedLevels [3] plus a stored " 3 7" gives [3, 3, 7].
            string createSelections = settingsNode.Element("CreateElementSelections").Value;
            // RemoveEmptyEntries drops the blank part produced by the leading space ToXml writes,
            // as well as any repeated spaces.
            foreach (var selection in createSelections.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                this.CreateElementSelections.Add(selection);
            }

            string createCatSections = settingsNode.Element("CreateCategorySelections").Value;
            foreach (var selection in createCatSections.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                // Each part must parse as an Int32, or a FormatException or OverflowException is
                // thrown.
                this.CreateCategorySelections.Add(int.Parse(selection));
            }

            // The SelectedElementDetails node must exist; with no Element children, nothing is
            // added.
            foreach (var elementDetail in settingsNode.Element("SelectedElementDetails").Elements("Element"))
            {
                string eId = elementDetail.Element("ID").Value;
                DetailLevel eDetail = (DetailLevel)System.Enum.Parse(typeof(DetailLevel), elementDetail.Element("DetailLevel").Value);

                this.SelectedElementDetails.Add(new Tuple<string, DetailLevel>(eId, eDetail));
            }

            string levels = settingsNode.Element("SelectedLevels").Value;
            foreach (var level in levels.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                this.SelectedLevels.Add(int.Parse(level));
            }

            string rooms = settingsNode.Element("SelectedRooms").Value;
            foreach (var room in rooms.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                this.SelectedRooms.Add(room);
            }

            string categories = settingsNode.Element("SelectedCategories").Value;
            foreach (var category in categories.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                this.SelectedCategories.Add(int.Parse(category));
            }

            string elements = settingsNode.Element("SelectedElements").Value;
            foreach (var element in elements.Split(new[] { " " }, System.StringSplitOptions.RemoveEmptyEntries))
            {
                this.SelectedElements.Add(element);
            }

            // Mass settings are replaced, not merged. The fresh implementer has false flags, and
            // each flag is taken from the stored node only when its child exists, so a node
            // without Masses or without some flag children leaves those flags false.
            this.MassSynchronization = new MassSynchronizationImplementer();
            this.MassSynchronization.MassElements = new List<IMassElementForExport>();
            var massesNode = settingsNode.Element("Masses");

            if (massesNode != null)
            {
                if (massesNode.Element("Synchronize") != null)
                {
                    this.MassSynchronization.Synchronize = bool.Parse(massesNode.Element("Synchronize").Value);
                }

                if (massesNode.Element("SynchronizeMassFloors") != null)
                {
                    this.massSynchronization.SynchronizeMassFloors = bool.Parse(massesNode.Element("SynchronizeMassFloors").Value);
                }

                if (massesNode.Element("CreateSelections") != null)
                {
                    this.MassSynchronization.CreateSelections = bool.Parse(massesNode.Element("CreateSelections").Value);
                }

                // Each Mass child needs ElementId, UniqueId and CreateSelection children; a
                // missing one throws NullReferenceException.
                foreach (var massElement in massesNode.Elements("Mass"))
                {
                    this.MassSynchronization.MassElements.Add(
                        new MassElementForExportImplementer(
                        massElement.Element("ElementId").Value,
                        massElement.Element("UniqueId").Value,
                        massElement.Element("CreateSelection").Value));
                }
            }

            // View settings are replaced too. Without a ViewSynchronization node, the new
            // implementer keeps its empty placeholder view and false flags. With one, the
            // placeholder list is swapped for an empty list and filled from the SelectedView
            // nodes.
            var viewSync = settingsNode.Element("ViewSynchronization");
            this.ViewSynchronization = new ViewSynchronizationImplementer();

            if (viewSync != null)
            {
                this.ViewSynchronization.SelectedView = new List<IViewInfo>();
                // Once a ViewSynchronization node exists, its CreateSelections and SynchronizeView
                // children are required; SelectedViews is optional.
                this.ViewSynchronization.CreateSelections = bool.Parse(viewSync.Element("CreateSelections").Value);
                this.ViewSynchronization.SynchronizeView = bool.Parse(viewSync.Element("SynchronizeView").Value);
                var selectedViews = viewSync.Element("SelectedViews");
                if (selectedViews != null)
                {
                    foreach (var view in selectedViews.Elements("SelectedView"))
                    {
                        // Name and UniqueId are set only when present, so a childless SelectedView
                        // node written by ToXml gives a view with both left null.
                        var elemView = new ViewForSynchronizationImplementer();
                        if (view.Element("Name") != null)
                        {
                            elemView.Name = view.Element("Name").Value;
                        }


                        if (view.Element("UniqueId") != null)
                        {
                            elemView.UniqueId = view.Element("UniqueId").Value;
                        }

                        this.ViewSynchronization.SelectedView.Add(elemView);
                    }
                }
            }
        }

        /// <summary>
        /// Room IDs are passed only when SelectedRooms and SelectedLevels are both non-null and
        /// non-empty. Element IDs are passed only when SynchronizeElements is true and
        /// SelectedCategories and SelectedElements are both non-empty, so three elements with no
        /// categories pass nothing. The details and create-selection lists go along unchecked and
        /// may be empty. The compiler must be non-null.
        /// </summary>
        public void CompileElementsForSynchronization(ref IConfigurationSettingsElementsCompiler configurationSettingsElementsCompiler)
        {
            if (this.SelectedRooms != null && this.SelectedLevels != null && this.SelectedRooms.Count > 0 && this.SelectedLevels.Count > 0)
            {
                configurationSettingsElementsCompiler.AddRooms(this.SelectedRooms, this.SelectedLevels);
            }

            if (this.SynchronizeElements && this.SelectedCategories != null && this.SelectedElements != null &&
                                          this.SelectedCategories.Count > 0 && this.SelectedElements.Count > 0)
            {
                configurationSettingsElementsCompiler.AddElements(this.SelectedElements, this.SelectedCategories, this.SelectedElementDetails, this.CreateElementSelections, this.CreateCategorySelections);
            }

            // Mass and view settings are handed over by reference whether or not rooms or elements
            // were added, so later changes on these settings are visible through the compiler.
            configurationSettingsElementsCompiler.MassSynchronization = this.MassSynchronization;

            configurationSettingsElementsCompiler.ViewSynchronization = this.ViewSynchronization;

            // Keeps the compiler reachable through CompiledElements; calling the method again
            // replaces it.
            this.CompiledElements = configurationSettingsElementsCompiler;
        }

        /// <summary>
        /// A plain accessor over massSynchronization, so the field and the property that ToXml and
        /// FromXml both use always agree.
        /// </summary>
        public IMassSynchronization MassSynchronization
        {
            get
            {
                return this.massSynchronization;
            }

            set
            {
                this.massSynchronization = value;
            }
        }
    }
}
