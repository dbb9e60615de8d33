/*
 * Builds and adjusts views for export and preview. It creates an isometric 3D view and hides in a
 * view every hideable element outside a show list. The show list is gathered from compiled
 * elements, room bounding elements, spatial elements and masses. Other helpers list views of a
 * type, group a view's elements near rooms by category, and bring Revit's window to the front.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using RENNETOR.LiveLink.Revit.Interfaces;

namespace LiveLinkForRevitUtils
{
    /// <summary>
    /// Views for synchronization and preview: temporary 3D views that show only what is to be
    /// exported, and the queries on views the dialog needs. Views are changed inside the caller's
    /// transaction.
    /// </summary>
    public class ViewUtils : IViewUtils
    {
        /// <summary>
        /// Win32 call that brings a window to the foreground; its return value is ignored.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        public IntPtr GetRevitWindowHandle()
        {
            // The add-in runs inside Revit's process, so this process's main window is Revit's.
            return Process.GetCurrentProcess().MainWindowHandle;
        }

        public void ActivateRevitApplication()
        {
            SetForegroundWindow(GetRevitWindowHandle());
        }

        /// <summary>A new 3D view of that name and detail level.</summary>
        public static View GetView(string name, Document document, ViewDetailLevel detailLevel)
        {
            // Uses the first 3D view family type in collector order. A document without one gets
            // null and no view is made.
            var viewFamilyType = new FilteredElementCollector(document).OfClass(typeof(ViewFamilyType)).Cast<ViewFamilyType>()
                .FirstOrDefault(t => t.ViewFamily == ViewFamily.ThreeDimensional);
            if (viewFamilyType == null)
            {
                return null;
            }

            // A new view is created on every call.
            var view = View3D.CreateIsometric(document, viewFamilyType.Id);
            view.Name = name;
            view.DetailLevel = detailLevel;
            return view;
        }

        public static IEnumerable<View> GetViews(Document document, ViewType viewType)
        {
            return new FilteredElementCollector(document).OfClass(typeof(View)).Cast<View>().Where(v => v.ViewType == viewType && !v.IsTemplate).ToList();
        }

        /// <summary>Hides in the view every element it shows but those given.</summary>
        public static View CreateViewForSynchronization(Document document, View view, List<ElementId> elementsToShow, bool hideOthers)
        {
            // With hideOthers false, the view is returned unchanged.
            if (hideOthers)
            {
                // Considers only elements this view shows; elements that cannot be hidden stay
                // visible. Example: if elementsToShow holds one wall, every other hideable element
                // in the view is hidden.
                var toHide = new FilteredElementCollector(document, view.Id).Where(e => e.CanBeHidden(view) && !elementsToShow.Contains(e.Id)).Select(e => e.Id).ToList();
                // HideElements is called only when there is something to hide.
                if (toHide.Any())
                {
                    view.HideElements(toHide);
                }
            }

            return view;
        }

        /// <summary>Shows the configuration's compiled elements, and its rooms' bounding elements when they are synchronized.</summary>
        public static View CreateViewForSynchronization(Document document, View view, ConfigurationSettings configurationSettings)
        {
            return CreateViewForSynchronization(document, view, GetElementsToShow(configurationSettings), true);
        }

        public static View CreateViewForMassSynchronization(Document document, View view, IMassSynchronization massSynchronization)
        {
            // Masses are shown here whatever their Synchronize flag, unlike in the preview.
            var masses = massSynchronization.MassElements.Select(m => new ElementId(m.ElementId)).ToList();
            return CreateViewForSynchronization(document, view, masses, true);
        }

        public static View CreateViewForPreview(Document document, View view, IConfigurationSettings configurationSettings)
        {
            var elementsToShow = GetElementsToShow(configurationSettings);
            // Spatial elements are added only for the preview.
            var compiler = configurationSettings.CompiledElements as ConfigurationSettingsElementsCompiler;
            if (compiler != null)
            {
                // Ids that do not resolve to an element are dropped.
                elementsToShow.AddRange(compiler.SpatialElementsIds.Select(id => document.GetElement(id)).Where(e => e != null).Select(e => e.Id));
            }

            // Masses are added only when mass synchronization exists, is switched on and has a
            // mass list.
            if (configurationSettings.MassSynchronization != null && configurationSettings.MassSynchronization.Synchronize && configurationSettings.MassSynchronization.MassElements != null)
            {
                elementsToShow.AddRange(configurationSettings.MassSynchronization.MassElements.Select(m => new ElementId(m.ElementId)));
            }

            return CreateViewForSynchronization(document, view, elementsToShow, true);
        }

        private static List<ElementId> GetElementsToShow(IConfigurationSettings configurationSettings)
        {
            var elementsToShow = new List<ElementId>();
            // A compiler of any other type adds nothing, so the view then hides every hideable
            // element it shows.
            var compiler = configurationSettings.CompiledElements as ConfigurationSettingsElementsCompiler;
            if (compiler != null)
            {
                elementsToShow.AddRange(compiler.NonSimplifiedElements);
                elementsToShow.AddRange(compiler.SimplifiedElements);
                elementsToShow.AddRange(compiler.BoundingBoxSimplifiedElements);
                var adjacency = compiler.SpatialElementsBoundaryAdjacency as SpatialElementsBoundaryAdjacency;
                // Bounding elements are added only when an adjacency object exists and the
                // configuration synchronizes room bounding elements. The spatial elements
                // themselves are left out.
                if (adjacency != null && configurationSettings.SynchronizeRoomBoundingElements)
                {
                    elementsToShow.AddRange(adjacency.GetAllAdjacents(false));
                }
            }

            return elementsToShow;
        }

        /// <summary>The model elements the view shows near the spatial elements (all, when none is given), by category id.</summary>
        public static Dictionary<int, List<string>> GetVisibleElementsInView(View view, IEnumerable<SpatialElement> spatialElements)
        {
            var rooms = spatialElements.ToList();
            // With no spatial elements given, every non-spatial element that has a Box counts;
            // otherwise an element counts when its Box touches any room's. The result maps
            // category integer ids to unique ids.
            return new FilteredElementCollector(view.Document, view.Id).WhereElementIsNotElementType()
                .Where(e => !(e is SpatialElement) && e.Box != null && (!rooms.Any() || rooms.Any(r => SpatialElementsBoundaryAdjacency.Touches(e.Box, r.Box))))
                .GroupBy(e => e.Category.Id.IntegerValue)
                .ToDictionary(g => g.Key, g => g.Select(e => e.UniqueId).ToList());
        }

        public static void HideAnnotationsInFamilyDocumentView3D(Document document, View3D view)
        {
            // Annotations are gathered from the whole document, not only the view, and hidden in
            // the given view in a single call.
            var annotations = new FilteredElementCollector(document).WhereElementIsNotElementType()
                .Where(e => e.Category != null && e.Category.CategoryType == CategoryType.Annotation).Select(e => e.Id).ToList();
            if (annotations.Any())
            {
                view.HideElements(annotations);
            }
        }
    }
}
