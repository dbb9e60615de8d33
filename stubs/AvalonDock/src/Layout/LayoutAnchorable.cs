// Stand-in for the AvalonDock docking library's anchorable (namespace Xceed.Wpf.AvalonDock.Layout):
// a tool-window content that can be hidden, shown again where it was, and auto-hidden with its pane.
// Only what the desktop client (009) calls.
using System;
using System.ComponentModel;
using System.Linq;

namespace Xceed.Wpf.AvalonDock.Layout
{
    public class LayoutAnchorable : LayoutContent
    {
        private bool hiddenOutsideTree;
        private bool wasVisible;
        private ILayoutChildren previousList;
        private int previousIndex;

        /// <summary>Whether the user may hide it; Hide() from code is not limited by it.</summary>
        public bool CanHide { get; set; } = true;

        /// <summary>Whether the user may auto-hide it; ToggleAutoHide() from code is not limited by it.</summary>
        public bool CanAutoHide { get; set; } = true;

        /// <summary>Raised by Hide() before the anchorable leaves its pane; a handler may cancel.</summary>
        public event EventHandler<CancelEventArgs> Hiding;

        /// <summary>Raised whenever IsVisible changes.</summary>
        public event EventHandler IsVisibleChanged;

        /// <summary>Hidden: kept in its root's Hidden list (or, without a root, out of any tree) until shown.</summary>
        public bool IsHidden
        {
            get { return Parent is LayoutRoot || Parent == null && hiddenOutsideTree; }
        }

        /// <summary>In a pane, an auto-hide group or a floating window, and not hidden.</summary>
        public bool IsVisible
        {
            get { return Parent != null && !IsHidden; }
        }

        /// <summary>Auto-hidden: moved with its pane's other contents into an auto-hide group.</summary>
        public bool IsAutoHidden
        {
            get { return Parent is LayoutAnchorGroup; }
        }

        /// <summary>
        /// Raises Hiding; unless a handler cancels, moves the anchorable out of its pane into the root's
        /// Hidden list (remembering where it was) and deactivates it.
        /// </summary>
        public void Hide()
        {
            if (IsHidden)
            {
                return;
            }
            CancelEventArgs args = new CancelEventArgs();
            if (Hiding != null)
            {
                Hiding(this, args);
            }
            if (args.Cancel)
            {
                return;
            }
            if (List != null)
            {
                previousList = List;
                previousIndex = List.IndexOf(this);
            }
            LayoutRoot root = Root as LayoutRoot;
            if (root != null)
            {
                root.Hidden.Add(this);
            }
            else
            {
                if (Parent != null)
                {
                    Parent.RemoveChild(this);
                }
                hiddenOutsideTree = true;
                UpdateVisible();
            }
            IsActive = false;
        }

        /// <summary>
        /// Puts a hidden anchorable back where it was (else into the first anchorable pane of its root,
        /// else into a new one) and selects it in its pane.
        /// </summary>
        public void Show()
        {
            if (IsHidden)
            {
                ILayoutRoot root = Root ?? (previousList != null ? previousList.Owner.Root : null);
                ILayoutChildren target = previousList;
                if (target == null || target.Owner.Root != root)
                {
                    target = null;
                    if (root != null)
                    {
                        LayoutAnchorablePane pane = root.Descendents().OfType<LayoutAnchorablePane>().FirstOrDefault();
                        if (pane == null)
                        {
                            pane = new LayoutAnchorablePane();
                            root.RootPanel.Children.Add(pane);
                        }
                        target = (ILayoutChildren)pane.Children;
                    }
                }
                hiddenOutsideTree = false;
                if (target != null)
                {
                    target.InsertAt(Math.Min(previousIndex, target.Count), this);
                }
                previousList = null;
                previousIndex = 0;
                UpdateVisible();
            }
            Select();
        }

        /// <summary>
        /// Moves the contents of the anchorable's pane into a new auto-hide group of the root, or, when
        /// it is auto-hidden, the contents of its group back into the pane they came from.
        /// </summary>
        public void ToggleAutoHide()
        {
            LayoutRoot root = Root as LayoutRoot;
            if (root == null)
            {
                return;
            }
            LayoutAnchorGroup group = Parent as LayoutAnchorGroup;
            if (group != null)
            {
                LayoutAnchorablePane pane = group.PreviousContainer;
                if (pane == null || pane.Root != root)
                {
                    pane = new LayoutAnchorablePane();
                    root.RootPanel.Children.Add(pane);
                }
                foreach (LayoutAnchorable anchorable in group.Children.ToList())
                {
                    pane.Children.Add(anchorable);
                }
                root.AnchorGroups.Remove(group);
            }
            else
            {
                LayoutAnchorablePane pane = Parent as LayoutAnchorablePane;
                if (pane != null)
                {
                    group = new LayoutAnchorGroup();
                    group.PreviousContainer = pane;
                    root.AnchorGroups.Add(group);
                    foreach (LayoutAnchorable anchorable in pane.Children.ToList())
                    {
                        group.Children.Add(anchorable);
                    }
                }
            }
        }

        internal override void OnParentChanged()
        {
            if (Parent != null && !(Parent is LayoutRoot))
            {
                hiddenOutsideTree = false;
            }
            UpdateVisible();
        }

        private void UpdateVisible()
        {
            bool visible = IsVisible;
            if (visible != wasVisible)
            {
                wasVisible = visible;
                if (IsVisibleChanged != null)
                {
                    IsVisibleChanged(this, EventArgs.Empty);
                }
            }
        }
    }
}
