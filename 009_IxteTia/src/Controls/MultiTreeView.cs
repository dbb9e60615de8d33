using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using IxteTia.Controls.DragDrop;

namespace IxteTia.Controls
{
    /// <summary>
    /// A tree view of a MultiTreeViewModel in which several items can be selected (with Ctrl and
    /// Shift, unless the model allows one only). The selection lives in the item models; the view
    /// keeps the selected item containers in tree order, the item that had the focus, the scroll
    /// position while items take the focus, and the characters typed for keyboard navigation.
    /// </summary>
    public class MultiTreeView : TreeView
    {
        private class ItemComparer : IComparer<MultiTreeViewItem>
        {
            public int Compare(MultiTreeViewItem x, MultiTreeViewItem y)
            {
                if (ReferenceEquals(x, y))
                {
                    return 0;
                }
                int c = MultiTreeViewModel.CompareSortKeys(x.SortKey, y.SortKey);
                return c != 0 ? c : x.GetHashCode().CompareTo(y.GetHashCode());
            }
        }

        /// <summary>
        /// Typed characters closer together than this make one navigation string.
        /// </summary>
        private const int NavigationTimeoutMs = 1000;

        private readonly DragDropHandler dragDropHandler;
        private readonly List<string> navigationStrings = new List<string>();
        private int lastNavigationTimestamp;
        private double storedHorizontalOffset = double.NaN;
        private double storedVerticalOffset = double.NaN;

        /// <summary>
        /// The item that had the focus last.
        /// </summary>
        public MultiTreeViewItem inFocus;

        public MultiTreeView(DragDropHandler dragDropHandler)
        {
            this.dragDropHandler = dragDropHandler;
            SelectedItems = new SortedSet<MultiTreeViewItem>(new ItemComparer());
            Style containerStyle = new Style(typeof(MultiTreeViewItem));
            containerStyle.Setters.Add(new Setter(TreeViewItem.IsExpandedProperty, new System.Windows.Data.Binding("IsExpanded") { Mode = System.Windows.Data.BindingMode.TwoWay }));
            containerStyle.Setters.Add(new Setter(TreeViewItem.IsSelectedProperty, new System.Windows.Data.Binding("IsSelected") { Mode = System.Windows.Data.BindingMode.TwoWay }));
            ItemContainerStyle = containerStyle;
        }

        public event RoutedEventHandler DoubleClick;

        public event RoutedEventHandler SelectionConfirmed;

        public bool AllowDragDrop { get; set; }

        public bool IsDragging { get; set; }

        /// <summary>
        /// While set, items taking the focus do not store the scroll position.
        /// </summary>
        public bool NoScrollStatusSave { get; set; }

        /// <summary>
        /// The selected item containers in tree order.
        /// </summary>
        public SortedSet<MultiTreeViewItem> SelectedItems { get; private set; }

        private MultiTreeViewModel Model
        {
            get { return DataContext as MultiTreeViewModel; }
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new MultiTreeViewItem(dragDropHandler);
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is MultiTreeViewItem;
        }

        public void HandleSelectionChange(MultiTreeViewItem item)
        {
            if (item.IsSelected)
            {
                SelectedItems.Add(item);
            }
            else
            {
                SelectedItems.Remove(item);
            }
        }

        public void HandleGotFocus(MultiTreeViewItem item)
        {
            inFocus = item;
            RestoreScrollStatus();
        }

        /// <summary>
        /// Selects the item alone; with focus it takes the keyboard focus too.
        /// </summary>
        public void HandleSelectionSet(MultiTreeViewItem item, bool focus)
        {
            TreeViewItemModel model = item.DataContext as TreeViewItemModel;
            if (Model != null && model != null)
            {
                Model.SetSelection(new string[] { model.Tag }, true, true);
            }
            else
            {
                foreach (MultiTreeViewItem other in SelectedItems.ToList())
                {
                    if (other != item)
                    {
                        other.IsSelected = false;
                    }
                }
                item.IsSelected = true;
            }
            if (focus)
            {
                item.SetFocus();
            }
        }

        /// <summary>
        /// Adds the item to the selection or takes it out (Ctrl).
        /// </summary>
        public void HandleToggleSelection(MultiTreeViewItem item, bool focus)
        {
            if (Model != null && Model.SingleSelection)
            {
                HandleSelectionSet(item, focus);
                return;
            }
            item.IsSelected = !item.IsSelected;
            if (focus)
            {
                item.SetFocus();
            }
        }

        /// <summary>
        /// Selects the siblings from the first selected one to the item (Shift).
        /// </summary>
        public void HandleSelectionExtend(MultiTreeViewItem item, bool focus)
        {
            ItemsControl parent = ItemsControlFromItemContainer(item);
            if ((Model != null && Model.SingleSelection) || parent == null || SelectedItems.Count == 0)
            {
                HandleSelectionSet(item, focus);
                return;
            }
            MultiTreeViewItem anchor = SelectedItems.FirstOrDefault(i => ItemsControlFromItemContainer(i) == parent) ?? SelectedItems.Min;
            int from = parent.ItemContainerGenerator.IndexFromContainer(anchor);
            int to = item.Position;
            if (from < 0)
            {
                HandleSelectionSet(item, focus);
                return;
            }
            List<string> tags = new List<string>();
            for (int i = Math.Min(from, to); i <= Math.Max(from, to); i++)
            {
                MultiTreeViewItem sibling = parent.ItemContainerGenerator.ContainerFromIndex(i) as MultiTreeViewItem;
                TreeViewItemModel model = sibling == null ? null : sibling.DataContext as TreeViewItemModel;
                if (model != null)
                {
                    tags.Add(model.Tag);
                }
            }
            if (Model != null)
            {
                Model.SetSelection(tags, true, true);
            }
            if (focus)
            {
                item.SetFocus();
            }
        }

        public void HandleDoubleClick(MultiTreeViewItem item)
        {
            if (DoubleClick != null)
            {
                DoubleClick(item, new RoutedEventArgs());
            }
        }

        public void HandleSelectionConfirmed(MultiTreeViewItem item)
        {
            if (SelectionConfirmed != null)
            {
                SelectionConfirmed(item, new RoutedEventArgs());
            }
        }

        /// <summary>
        /// The characters typed for navigation so far: a pause longer than the timeout starts over.
        /// </summary>
        public string[] GetNavigationStrings(string text, int timestamp)
        {
            if (navigationStrings.Count > 0 && Math.Abs(timestamp - lastNavigationTimestamp) > NavigationTimeoutMs)
            {
                navigationStrings.Clear();
            }
            lastNavigationTimestamp = timestamp;
            if (!string.IsNullOrEmpty(text))
            {
                navigationStrings.Add(text);
            }
            return navigationStrings.ToArray();
        }

        /// <summary>
        /// Expands the parents of the model's node and returns the node's container once built; null
        /// for no node.
        /// </summary>
        public TreeViewItem EnsureVisualCreated(TreeViewItemModel model)
        {
            if (model == null)
            {
                return null;
            }
            List<TreeViewItemModel> path = new List<TreeViewItemModel>();
            for (ITreeViewItemModelContainer node = model; node is TreeViewItemModel; node = node.Parent)
            {
                path.Insert(0, (TreeViewItemModel)node);
            }
            ItemsControl container = this;
            foreach (TreeViewItemModel node in path)
            {
                container.UpdateLayout();
                TreeViewItem item = container.ItemContainerGenerator.ContainerFromItem(node) as TreeViewItem;
                if (item == null)
                {
                    return null;
                }
                if (node != model)
                {
                    item.IsExpanded = true;
                }
                container = item;
            }
            return container as TreeViewItem;
        }

        public void ScrollToFirstSelected()
        {
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() =>
            {
                MultiTreeViewModel model = Model;
                TreeViewItemModel first = model != null ? model.SelectedItems.FirstOrDefault() : null;
                TreeViewItem item = first != null ? EnsureVisualCreated(first) : SelectedItems.FirstOrDefault();
                if (item != null)
                {
                    item.BringIntoView();
                }
            }));
        }

        /// <summary>
        /// Remembers the scroll offsets (horizontal, vertical or both) so that an item taking the
        /// focus or being brought into view does not scroll the view that way.
        /// </summary>
        public void StoreScrollStatus(bool horizontal, bool vertical)
        {
            if (NoScrollStatusSave)
            {
                return;
            }
            ScrollViewer viewer = WidgetUtil.GetAllVisualChildrenOfType<ScrollViewer>(this).FirstOrDefault();
            if (viewer == null)
            {
                return;
            }
            storedHorizontalOffset = horizontal ? viewer.HorizontalOffset : double.NaN;
            storedVerticalOffset = vertical ? viewer.VerticalOffset : double.NaN;
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)RestoreScrollStatus);
        }

        private void RestoreScrollStatus()
        {
            ScrollViewer viewer = WidgetUtil.GetAllVisualChildrenOfType<ScrollViewer>(this).FirstOrDefault();
            if (viewer == null)
            {
                return;
            }
            if (!double.IsNaN(storedHorizontalOffset))
            {
                viewer.ScrollToHorizontalOffset(storedHorizontalOffset);
            }
            if (!double.IsNaN(storedVerticalOffset))
            {
                viewer.ScrollToVerticalOffset(storedVerticalOffset);
            }
            storedHorizontalOffset = double.NaN;
            storedVerticalOffset = double.NaN;
        }
    }
}
