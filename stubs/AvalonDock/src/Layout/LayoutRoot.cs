// Stand-in for the AvalonDock docking library's layout root (namespace Xceed.Wpf.AvalonDock.Layout):
// the top of the tree that a DockingManager holds. Only what the desktop client (009) calls. Its
// children are the root panel, the auto-hide groups, the floating windows and the hidden anchorables.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public class LayoutRoot : LayoutElement, ILayoutRoot
    {
        private LayoutPanel rootPanel;
        private readonly LayoutChildren<LayoutAnchorGroup> anchorGroups;
        private readonly LayoutChildren<LayoutFloatingWindow> floatingWindows;
        private readonly LayoutChildren<LayoutAnchorable> hidden;

        public LayoutRoot()
        {
            anchorGroups = new LayoutChildren<LayoutAnchorGroup>(this);
            floatingWindows = new LayoutChildren<LayoutFloatingWindow>(this);
            hidden = new LayoutChildren<LayoutAnchorable>(this);
            RootPanel = new LayoutPanel();
        }

        /// <summary>The DockingManager whose Layout this is.</summary>
        public DockingManager Manager { get; internal set; }

        public LayoutPanel RootPanel
        {
            get { return rootPanel; }
            set
            {
                if (rootPanel == value)
                {
                    return;
                }
                if (rootPanel != null)
                {
                    RemoveChild(rootPanel);
                }
                if (value != null)
                {
                    if (value.List != null)
                    {
                        value.List.Detach(value);
                    }
                    else if (value.Parent != null)
                    {
                        value.Parent.RemoveChild(value);
                    }
                    rootPanel = value;
                    value.SetParent(this);
                }
                OnLayoutChanged();
            }
        }

        public ObservableCollection<LayoutFloatingWindow> FloatingWindows
        {
            get { return floatingWindows; }
        }

        /// <summary>The hidden anchorables; Show() puts one back where it was.</summary>
        internal ObservableCollection<LayoutAnchorable> Hidden
        {
            get { return hidden; }
        }

        /// <summary>
        /// This stub keeps every auto-hide group in one list on the root, unlike AvalonDock, whose
        /// root holds them in four LayoutAnchorSide children (LeftSide, RightSide, TopSide and
        /// BottomSide), so a group here has no side of the window.
        /// </summary>
        internal ObservableCollection<LayoutAnchorGroup> AnchorGroups
        {
            get { return anchorGroups; }
        }

        public IEnumerable<ILayoutElement> Children
        {
            get
            {
                IEnumerable<ILayoutElement> panel = rootPanel != null ? new ILayoutElement[] { rootPanel } : new ILayoutElement[0];
                return panel.Concat(anchorGroups).Concat(floatingWindows).Concat(hidden);
            }
        }

        /// <summary>Every element below the root, depth first (callers need not import the extensions).</summary>
        public IEnumerable<ILayoutElement> Descendents()
        {
            return LayoutExtensions.Descendents(this);
        }

        public int ChildrenCount
        {
            get { return Children.Count(); }
        }

        public void RemoveChild(ILayoutElement element)
        {
            if (element != null && element == rootPanel)
            {
                rootPanel = null;
                ((LayoutElement)element).SetParent(null);
                OnLayoutChanged();
            }
            else
            {
                anchorGroups.Remove(element as LayoutAnchorGroup);
                floatingWindows.Remove(element as LayoutFloatingWindow);
                hidden.Remove(element as LayoutAnchorable);
            }
        }

        internal void OnLayoutChanged()
        {
            if (Manager != null)
            {
                Manager.OnLayoutChanged();
            }
        }
    }
}
