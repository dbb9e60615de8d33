using System;
using System.Linq;
using MineLia;
using IxteTia.ControlsImpl;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout;

namespace IxteTia
{
    /// <summary>
    /// One perspective as it is shown: its type and the docking manager holding its layout. The
    /// layout starts as a side pane for views beside a column of the editor area (documents) over
    /// a bottom pane; views are placed into it as they are shown (DesktopView.Place).
    /// </summary>
    public class Perspective
    {
        public Perspective(PerspectiveUtil.PerspectiveType type)
        {
            Type = type;
            DockingManager = new DockingManager();
            LayoutRoot root = new LayoutRoot();
            LayoutPanel rootPanel = new LayoutPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            LayoutAnchorablePane side = new LayoutAnchorablePane { DockWidth = new System.Windows.GridLength(300) };
            LayoutPanel column = new LayoutPanel { Orientation = System.Windows.Controls.Orientation.Vertical };
            column.Children.Add(new LayoutDocumentPane());
            column.Children.Add(new LayoutAnchorablePane { DockHeight = new System.Windows.GridLength(200) });
            rootPanel.Children.Add(side);
            rootPanel.Children.Add(column);
            root.RootPanel = rootPanel;
            DockingManager.Layout = root;
        }

        public PerspectiveUtil.PerspectiveType Type { get; private set; }

        public DockingManager DockingManager { get; private set; }

        /// <summary>
        /// While set, activating a view sends no view-activated command (used while the layout is
        /// rebuilt).
        /// </summary>
        public bool SuspendActivationCommand { get; set; }

        public bool Contains(LayoutContent layoutContent)
        {
            return layoutContent != null && DockingManager.Layout.Descendents().OfType<LayoutContent>().Contains(layoutContent);
        }

        /// <returns>the layout content of the view in this perspective, or null</returns>
        public LayoutContent GetLayoutContent(string viewID)
        {
            return DockingManager.Layout.Descendents().OfType<LayoutContent>().FirstOrDefault(c => c.ContentId == viewID);
        }

        /// <summary>
        /// A view in the layout must be there once, under its own id, holding its own content.
        /// </summary>
        public void SanityCheckView(DesktopView view)
        {
            LayoutContent[] contents = DockingManager.Layout.Descendents().OfType<LayoutContent>().Where(c => c.ContentId == view.ViewID).ToArray();
            if (contents.Length != 1)
            {
                throw new Exception("Desktop view " + view.ViewID + " is " + contents.Length + " times in perspective " + Type + ".");
            }
            if (!Object.Equals(contents[0], view.GetLayoutContent()) || !Object.Equals(contents[0].Content, view.Content))
            {
                throw new Exception("Desktop view " + view.ViewID + " does not hold its layout content in perspective " + Type + ".");
            }
        }
    }
}
