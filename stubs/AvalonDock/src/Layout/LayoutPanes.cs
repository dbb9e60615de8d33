// Stand-in for the AvalonDock docking library's panes, panels and groups (namespace
// Xceed.Wpf.AvalonDock.Layout): the anchorable and document panes, the document pane group, the
// panel, the auto-hide group and the anchorable floating window. Only what the desktop client (009)
// calls; a pane keeps one of its contents selected.
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.AvalonDock.Layout
{
    /// <summary>A group with a size in the panel that holds it.</summary>
    public abstract class LayoutPositionableGroup<T> : LayoutGroup<T> where T : class, ILayoutElement
    {
        public GridLength DockWidth { get; set; } = new GridLength(1, GridUnitType.Star);

        public GridLength DockHeight { get; set; } = new GridLength(1, GridUnitType.Star);
    }

    /// <summary>
    /// A pane of contents. A content added becomes the selected one when it was selected or when
    /// nothing else is.
    /// </summary>
    public abstract class LayoutPane<T> : LayoutPositionableGroup<T>, ILayoutPane where T : LayoutContent
    {
        public LayoutContent SelectedContent
        {
            get { return Children.FirstOrDefault(c => c.IsSelected); }
        }

        internal override void OnChildAdded(LayoutElement child)
        {
            LayoutContent content = (LayoutContent)child;
            if (content.IsSelected || !Children.Any(c => c != content && c.IsSelected))
            {
                content.Select();
            }
        }
    }

    public class LayoutAnchorablePane : LayoutPane<LayoutAnchorable>
    {
    }

    /// <summary>An editor area; it holds documents and may hold anchorables too.</summary>
    public class LayoutDocumentPane : LayoutPane<LayoutContent>, ILayoutDocumentPane
    {
    }

    /// <summary>A group of document panes (a split editor area).</summary>
    public class LayoutDocumentPaneGroup : LayoutPositionableGroup<ILayoutDocumentPane>, ILayoutDocumentPane
    {
    }

    /// <summary>Panes and panels side by side (Horizontal) or one above the other (Vertical).</summary>
    public class LayoutPanel : LayoutPositionableGroup<ILayoutPanelElement>, ILayoutPanelElement
    {
        public Orientation Orientation { get; set; } = Orientation.Horizontal;
    }

    /// <summary>The auto-hidden contents of one pane, kept by the root beside the panels.</summary>
    public class LayoutAnchorGroup : LayoutGroup<LayoutAnchorable>
    {
        /// <summary>The pane the contents came from, where they return.</summary>
        internal LayoutAnchorablePane PreviousContainer;
    }

    /// <summary>A floating window of the layout; the root keeps them in FloatingWindows.</summary>
    public abstract class LayoutFloatingWindow : LayoutGroup<ILayoutPanelElement>
    {
    }

    /// <summary>A floating window holding anchorable panes.</summary>
    public class LayoutAnchorableFloatingWindow : LayoutFloatingWindow
    {
    }
}
