/*
 * Answers a synchronization UI's questions about one Revit document: what a view shows, which
 * rooms exist, which elements lie in or next to chosen rooms, which floor plan and 3D views there
 * are, and which configurations are stored. Configuration data lives in the shared AssocHandler
 * XML: GetConfigurationNodes loads it from the document on first use, GetConfigurations parses it,
 * and SetConfigurationNodes rewrites both that XML and AssocHandler.Configurations. Preview views
 * are created in the document and their PreviewControl wrappers kept in a list, so DeletePreview
 * can later remove those views. Dispose disposes the wrapped document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using RENNETOR.LiveLink.Revit.Interfaces;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.IO;
using System.Xml.Linq;
using RENNETOR.LiveLink.Revit.Utils;
using LiveLinkForRevitUtils;
using LiveLinkForRevitUtils.AssocHandling;

namespace RENNETOR.LiveLink.Revit.UI
{
    public class IModelDataProviderImplementer : IModelDataProvider, IDisposable
    {
        private readonly Document document;

        public IModelDataProviderImplementer(Document document)
        {
            this.document = document;
        }

        /// <summary>
        /// Resolves viewId to a View. For a 3D view it uses the spatial elements found at the
        /// camera eye position; for a floor plan it uses those on the plan's generating level. It
        /// fills rooms as UniqueIds, visible element values, visible category keys and level ids.
        /// Any exception is swallowed, so the caller gets whatever was filled before the failure,
        /// or an empty result when the id is not a view.
        /// </summary>
        public IViewContents GetViewSettings(string viewId)
        {
            var viewContents = new ViewContents();

            try
            {
                var view = document.GetElement(viewId) as Autodesk.Revit.DB.View;
                if (view != null)
                {
                    // Stays false unless the mass check at the end of the method succeeds.
                    viewContents.MassIsVisible = false;
                    if (view.ViewType == ViewType.ThreeD)
                    {
                        var view3D = view as View3D;
                        List<SpatialElement> spatialElements;
                        // If the view has no orientation or eye position, an empty list is used,
                        // and the visible-element lookup then runs with no spatial elements.
                        if ((view3D.GetOrientation() != null) && (view3D.GetOrientation().EyePosition != null))
                            spatialElements = SpatialElementUtils.GetSpatialElementsByXYZ(view3D, view3D.GetOrientation().EyePosition, true);
                        else
                            spatialElements = new List<SpatialElement>();

                        // One entry per spatial element, so a level repeats when several rooms are
                        // on it.
                        var levels = spatialElements.Select(se => se.LevelId.IntegerValue).ToList();
                        var rooms = new List<String>(spatialElements.Select(se => se.UniqueId));
                        viewContents.Rooms.AddRange(rooms);
                        var elementsVisible = ViewUtils.GetVisibleElementsInView(view, spatialElements);
                        // The lookup result is keyed by category; its values are flattened into
                        // VisibleElements and its keys go into CategoryIdsVisible.
                        viewContents.VisibleElements.AddRange(elementsVisible.SelectMany(veiv => veiv.Value));
                        viewContents.CategoryIdsVisible.AddRange(elementsVisible.Select(veiv => veiv.Key));

                        viewContents.Levels.AddRange(levels);
                    }

                    if (view.ViewType == ViewType.FloorPlan)
                    {
                        var level = view.GenLevel;
                        // A floor plan without a generating level adds no rooms, elements or
                        // levels; only mass visibility is still evaluated.
                        if (level != null)
                        {
                            var spatialElements = SpatialElementUtils.GetSpatialElementsByLevel(view.Document, level, true);
                            var rooms = new List<String>(spatialElements.Select(se => se.UniqueId));
                            ViewUtils.GetVisibleElementsInView(view, spatialElements);

                            viewContents.Rooms.AddRange(rooms);
                            var elementsVisible = ViewUtils.GetVisibleElementsInView(view, spatialElements);
                            viewContents.VisibleElements.AddRange(elementsVisible.SelectMany(veiv => veiv.Value));
                            viewContents.CategoryIdsVisible.AddRange(elementsVisible.Select(veiv => veiv.Key));

                            viewContents.Levels.Add(level.Id.IntegerValue);
                        }
                    }
                    var massCategory = view.Document.Settings.Categories.get_Item(BuiltInCategory.OST_Mass);

                    // Mass counts as visible when its category is not hidden in this view, or when
                    // the document's temporary mass display override is On, whatever the category
                    // setting.
                    if (!view.GetCategoryHidden(massCategory.Id) || ((Document)(view.Document)).MassDisplayTemporaryOverride == MassDisplayTemporaryOverrideType.On)
                    {
                        viewContents.MassIsVisible = true;
                    }
                }
            }
            catch (Exception) { }
            return viewContents;
        }

        /// <summary>
        /// Permanently deletes the preview diagram
        /// </summary>
        public void DeletePreview()
        {
            // Each control's view is deleted from the document before the control is disposed;
            // Document.Delete changes the model, so an open transaction is needed.
            foreach (var previewControl in previewControls)
            {
                document.Delete(previewControl.ViewId);
                previewControl.Dispose();
            }
            // Clearing the list keeps a second call from deleting the same views again.
            previewControls.Clear();
        }

        public XElement GetConfigurationNodes()
        {
            // On first use the shared association XML is made with the document's stored
            // configurations before it is read.
            if (AssocHandler.XMLAssocInformation == null)
            {
                BidirectionalBaseHandler.LoadConfigurations(document);
            }
            return AssocHandler.XMLAssocInformation.Descendants("Configurations").FirstOrDefault();
        }

        public void SetConfigurationNodes(XDocument tempConfigurations)
        {
            // Requires AssocHandler.XMLAssocInformation to be loaded already, for example by
            // GetConfigurationNodes. All children of the first configurations node are replaced by
            // the configuration elements of tempConfigurations.
            var topNode = AssocHandler.XMLAssocInformation.Descendants(Configuration.StringForConfigurations).FirstOrDefault();
            topNode.RemoveNodes();
            var allConfigurations = tempConfigurations.Descendants(Configuration.StringForConfiguration);
            topNode.Add(allConfigurations);

            // Create Dictionary of Configurations derived from XML
            AssocHandler.Configurations.Clear();
            // The in-memory dictionary is rebuilt from the same elements so that it matches the
            // XML; Dictionary.Add throws if two configurations share an Id.
            foreach (var configuration in allConfigurations)
            {
                var config = new Configuration(configuration);
                AssocHandler.Configurations.Add(config.Id, config);
            }
        }

        /// <summary>
        /// Builds a new dictionary from the shared XML on each call instead of returning
        /// AssocHandler.Configurations; duplicate Ids make Add throw.
        /// </summary>
        public Dictionary<string, IConfiguration> GetConfigurations()
        {
            var newConfigurations = new Dictionary<string, IConfiguration>();
            var nodes = GetConfigurationNodes();

            foreach(var configNode in nodes.Descendants(Configuration.StringForConfiguration))
            {
                var configuration = new Configuration(configNode);
                newConfigurations.Add(configuration.Id, configuration);
            }

            return newConfigurations;
        }

        public void Dispose()
        {
            if (document!= null)
            {
                document.Dispose();
            }
        }

        /// <summary>
        /// Returns AssocHandler's default configuration element as is.
        /// </summary>
        public XElement GetDefaultConfigurationNode()
        {
            XElement configuration = null;
            configuration = AssocHandler.GetDefaultConfiguration();
            return configuration;
        }

        /// <summary>
        /// Method for getting the ID of the default configuration (the configuration that is always there and cannot be removed)
        /// </summary>
        /// <returns></returns>
        public string GetDefaultConfigurationId()
        {
            return Configuration.DefaultConfigurationId;
        }

        /// <summary>
        /// Lists every SpatialElement that has a Location, so unplaced rooms are skipped. When
        /// LevelId resolves to no Level, the item gets empty level name and level UniqueId but
        /// keeps the integer LevelId.
        /// </summary>
        public List<ISpatialElementItem> GetRooms()
        {
            var rooms = new List<ISpatialElementItem>();
            var collector = new FilteredElementCollector(document);
            collector.OfClass(typeof(SpatialElement));
            var levels = new Dictionary<string, Autodesk.Revit.DB.Level>();
            foreach (var element in collector)
            {
                if (element.Location != null)
                {
                    var levelElement = document.GetElement(element.LevelId) as Autodesk.Revit.DB.Level;

                    string levelName = string.Empty;
                    string levelId = string.Empty;
                    if (levelElement != null)
                    {
                        levelName = levelElement.Name;
                        levelId = levelElement.UniqueId;
                        if (!levels.ContainsKey(levelElement.Name))
                        {
                            levels.Add(levelElement.Name, levelElement);
                        }
                    }

                    SpatialElementItem spi = new SpatialElementItem(element.Name, element.UniqueId, element.Id.IntegerValue, 
                            element.LevelId.IntegerValue, levelName, levelId);
                    rooms.Add(spi);
                }
            }
            return rooms;
        }

        /// <summary>
        /// Makes sure SpatialElementUtils.Cache has an entry for this document, then resolves
        /// roomIds to spatial elements. Every one must be a Room, because Cast throws
        /// InvalidCastException otherwise. The result starts with window family instances contained
        /// in the rooms; windows, adjacent stairs and adjacent curtains are then merged in under
        /// the same string keys.
        /// </summary>
        public Dictionary<string, List<IElementInfo>> GetElements(List<string> roomIds, IProgressPresenter progressPresenter, ILocalization localization)
        {
            if (!SpatialElementUtils.Cache.ContainsKey(document))
            {
                SpatialElementUtils.Cache[document] = new CachedData(document);
            }

            var spatialElements = SpatialElementUtils.GetSpatialElementsByUniqueIds(document, roomIds, true);
            var rooms = spatialElements.Cast<Autodesk.Revit.DB.Architecture.Room>().ToList();

            // Only the Windows category is passed to the containment query.
            var categoryIds = new List<ElementId> { document.Settings.Categories.get_Item(BuiltInCategory.OST_Windows).Id };

            var elements = SpatialElementUtils.GetFamilyInstancesContainedInRooms(document, rooms, categoryIds, progressPresenter, localization);
            var otherInfo = SpatialElementUtils.GetWindowsForRooms(document, rooms);
            // Merge rule: a new key gets a copy of the incoming list, an existing key is appended
            // to. Example: contained elements give key K two items and this result gives K one
            // more, so K ends with three.
            foreach (var keyValuePair in otherInfo)
            {
                if (!elements.ContainsKey(keyValuePair.Key))
                {
                    elements.Add(keyValuePair.Key, new List<IElementInfo>(keyValuePair.Value));
                }
                else
                {
                    elements[keyValuePair.Key].AddRange(keyValuePair.Value);
                }
            }

            var adjacentStairs = SpatialElementUtils.GetAdjacentStairs(document, rooms);
            foreach (var keyValuePair in adjacentStairs)
            {
                if (!elements.ContainsKey(keyValuePair.Key))
                {
                    elements.Add(keyValuePair.Key, new List<IElementInfo>(keyValuePair.Value));
                }
                else
                {
                    elements[keyValuePair.Key].AddRange(keyValuePair.Value);
                }
            }

            // Unlike the earlier queries, this one takes the spatial elements rather than the cast
            // Room list, together with the flags and the progress presenter.
            var adjacentCurtains = SpatialElementUtils.GetAdjacentCurtains(document, spatialElements, true, false, false, progressPresenter, localization);
            foreach (var keyValuePair in adjacentCurtains)
            {
                if (!elements.ContainsKey(keyValuePair.Key))
                {
                    elements.Add(keyValuePair.Key, new List<IElementInfo>(keyValuePair.Value));
                }
                else
                {
                    elements[keyValuePair.Key].AddRange(keyValuePair.Value);
                }
            }

            return elements;
        }

        /// <summary>
        /// Returns (UniqueId, Name) pairs for all floor plan views.
        /// </summary>
        public List<Tuple<string, string>> GetLevelViews()
        {
            var levelViews = new List<Tuple<string, string>>();
            var views = ViewUtils.GetViews(document, ViewType.FloorPlan);
            foreach (var view in views)
            {
                levelViews.Add(new Tuple<string, string>(view.UniqueId, view.Name));
            }
            return levelViews;
        }

        public List<Tuple<string, string>> GetThreeDimensionalViews()
        {
            var threeDimViews = new List<Tuple<string, string>>();
            var views = ViewUtils.GetViews(document, ViewType.ThreeD);
            foreach (var view in views)
            {
                // Only 3D views whose CanBePrinted is true are listed.
                if (view.CanBePrinted)
                {
                    threeDimViews.Add(new Tuple<string, string>(view.UniqueId, view.Name));
                }
            }
            return threeDimViews;
        }

        /// <summary>
        /// Plain holder for GetViewSettings results; each list starts empty, so callers can use
        /// AddRange without null checks unless a setter assigns null.
        /// </summary>
        public class ViewContents : IViewContents
        {
            public bool MassIsVisible { get; set; }

            public List<string> Rooms { get => rooms; set => rooms = value; }

            public List<string> VisibleElements { get => visibleElements; set => visibleElements = value; }
            public List<int> Levels { get => levels; set => levels = value; }
            public List<int> CategoryIdsVisible { get => categoryIdsVisible; set => categoryIdsVisible = value; }

            private List<int> categoryIdsVisible = new List<int>();
            private List<int> levels = new List<int>();
            private List<string> visibleElements = new List<string>();
            private List<string> rooms = new List<string>();
        }

        /// <summary>
        /// Views wrapped by these controls stay in the document until DeletePreview removes them.
        /// </summary>
        private readonly List<PreviewControl> previewControls = new List<PreviewControl>();

        /// <summary>
        /// Creates preview diagram
        /// </summary>
        /// <param name="configurationSettings">the configuration settings</param>
        /// <returns>a UIElement for preview</returns>
        UIElement IModelDataProvider.GetPreviewContent(IConfigurationSettings configurationSettings)
        {
            // With view synchronization on, the first selected view is duplicated and wrapped, and
            // null is returned when nothing is selected or the view is not found. Otherwise a new
            // medium-detail view is made, the settings compile their elements, and the view is
            // prepared for preview.
            View viewForPreview = null;
            if (configurationSettings.ViewSynchronization.SynchronizeView)
            {
                if (!configurationSettings.ViewSynchronization.SelectedView.Any()) { return null; }
                var selectedView = configurationSettings.ViewSynchronization.SelectedView.First();
                var view = document.GetElement(selectedView.UniqueId) as Autodesk.Revit.DB.View;
                if (view == null) { return null; }
                // The preview works on a copy, so the user's view is left unchanged; DeletePreview
                // later deletes the copy.
                var id = view.Duplicate(ViewDuplicateOption.Duplicate);
                viewForPreview = document.GetElement(id) as Autodesk.Revit.DB.View;
                var previewControl = new PreviewControl(document, viewForPreview.Id);
                previewControls.Add(previewControl);
                return previewControl;
            }
            // A random name keeps the new preview view from clashing with existing view names.
            var random = Path.GetRandomFileName();
            viewForPreview = ViewUtils.GetView(random, document, ViewDetailLevel.Medium);

            IConfigurationSettingsElementsCompiler elementsCompiler = new ConfigurationSettingsElementsCompiler(document);
            // The compiler is passed by ref, so the settings may replace it; this has to run
            // before CreateViewForPreview reads the settings.
            configurationSettings.CompileElementsForSynchronization(ref elementsCompiler);

            ViewUtils.CreateViewForPreview(document, viewForPreview, configurationSettings);

            if (viewForPreview != null)
            {
                var previewControl = new PreviewControl(document, viewForPreview.Id);
                previewControls.Add(previewControl);
                return previewControl;
            }
            return null;
        }

        /// <summary>
        /// Gets or sets the reference to the Mass utility class
        /// </summary>
        public IMassUtils MassUtils => new MassUtils(document);
    }
}
