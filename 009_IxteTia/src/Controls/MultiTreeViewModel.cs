/*
 * Keeps a tree of TreeViewItemModel nodes in step with a server tree. Every real node is watched
 * for IsSelected and IsExpanded changes, which become SELECT, EXPAND or COLLAPSE widget tree
 * commands. Updates that come from the server (construction, SetSelection, ApplyChanges) set
 * muteServer so that their own side effects are not echoed back. SelectedItems is a sorted set
 * ordered by each node's cached sort key, so any change of positions must be followed by clearing
 * the keys and re-inserting the selection.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using Rennetor.NData;
using IxteTia.Bridge;

namespace IxteTia.Controls
{
    /// <summary>
    /// The model of a server tree shown in a multi-tree view: the top-level items, the selection
    /// (kept in tree order) and the changes the server sends. What the user selects, expands or
    /// collapses goes back to the server as tree changes of the widget.
    /// </summary>
    public class MultiTreeViewModel : AbstractMultiTreeViewModel, ITreeViewItemModelContainer
    {
        /// <summary>
        /// SortedSet treats a comparison of 0 as the same element, so two distinct nodes must never
        /// compare equal; a tie on the key falls back to an ordinal comparison of the tags.
        /// </summary>
        private class SortKeyComparer : IComparer<TreeViewItemModel>
        {
            public int Compare(TreeViewItemModel x, TreeViewItemModel y)
            {
                int c = CompareSortKeys(x.SortKey, y.SortKey);
                // Equal keys of two different items (a stale cached key) must not merge them.
                return c != 0 ? c : (ReferenceEquals(x, y) ? 0 : string.CompareOrdinal(x.Tag, y.Tag));
            }
        }

        /// <summary>
        /// Tree order of two sort keys: entry by entry, a parent before its children.
        /// </summary>
        internal static int CompareSortKeys(int[] a, int[] b)
        {
            // Example: [0, 2] against [0, 2, 1] matches on the shared prefix, so the shorter key
            // (the parent) comes first; [0, 3] against [0, 2, 5] is decided at entry 1, because 3
            // > 2.
            for (int i = 0; i < a.Length && i < b.Length; i++)
            {
                if (a[i] != b[i])
                {
                    return a[i].CompareTo(b[i]);
                }
            }
            return a.Length.CompareTo(b.Length);
        }

        private readonly MainWindow mainWindow;
        private readonly string pathTag;
        private readonly string viewTag;
        /// <summary>
        /// While true, SendChange sends nothing; code that sets it saves and restores the previous
        /// value, so nested updates stay muted.
        /// </summary>
        private bool muteServer;

        /// <param name="mainWindow">where the changes are sent; null sends none</param>
        /// <param name="singleSelection">at most one node selected</param>
        public MultiTreeViewModel(MainWindow mainWindow, NTree tree, string viewTag, bool singleSelection)
        {
            this.mainWindow = mainWindow;
            this.pathTag = tree.PathTag;
            this.viewTag = viewTag;
            SingleSelection = singleSelection;
            Children = new ObservableCollection<TreeViewItemModel>();
            SelectedItems = new SortedSet<TreeViewItemModel>(new SortKeyComparer());
            // Muted while the initial nodes are built and watched, so their starting states are
            // not sent to the server.
            muteServer = true;
            try
            {
                if (tree.Children != null)
                {
                    foreach (NTreeItem item in tree.Children)
                    {
                        // Passing the current count appends each item in server order.
                        AddTopLevel(item, Children.Count);
                    }
                }
            }
            finally
            {
                muteServer = false;
            }
        }

        public bool SingleSelection { get; private set; }

        public ITreeViewItemModelContainer Parent
        {
            get { return null; }
        }

        public int Position
        {
            get { return 0; }
        }

        public ObservableCollection<TreeViewItemModel> Children { get; private set; }

        /// <summary>
        /// The selected nodes in tree order.
        /// </summary>
        public SortedSet<TreeViewItemModel> SelectedItems { get; private set; }

        private TreeViewItemModel AddTopLevel(NTreeItem item, int position)
        {
            TreeViewItemModel model = new TreeViewItemModel(this, item);
            model.Position = position;
            Children.Insert(position, model);
            // Nodes after the insertion point shift up by one: inserting at 1 among three
            // renumbers the old 1 and 2 to 2 and 3.
            for (int i = position + 1; i < Children.Count; i++)
            {
                Children[i].Position = i;
            }
            // Children are built before Watch, so the whole new subtree is subscribed and its
            // already selected nodes enter SelectedItems.
            model.AddChildren(item);
            Watch(model);
            return model;
        }

        /// <summary>
        /// Follows the selection and expansion of the node and its subtree.
        /// </summary>
        private void Watch(TreeViewItemModel model)
        {
            // Unsubscribing first means a node that is watched twice still has only one handler.
            model.PropertyChanged -= OnItemPropertyChanged;
            model.PropertyChanged += OnItemPropertyChanged;
            if (model.IsSelected)
            {
                SelectedItems.Add(model);
            }
            if (model.Children != null)
            {
                foreach (TreeViewItemModel child in model.Children)
                {
                    if (!child.IsDummy)
                    {
                        Watch(child);
                    }
                }
            }
        }

        /// <summary>
        /// Walks every child, dummies included, dropping the handlers and selection entries of a
        /// subtree that is about to be removed or unloaded.
        /// </summary>
        private void Forget(TreeViewItemModel model)
        {
            model.PropertyChanged -= OnItemPropertyChanged;
            SelectedItems.Remove(model);
            if (model.Children != null)
            {
                foreach (TreeViewItemModel child in model.Children)
                {
                    Forget(child);
                }
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            TreeViewItemModel model = (TreeViewItemModel)sender;
            if (e.PropertyName == "IsSelected")
            {
                if (model.IsSelected)
                {
                    // In single selection every other selected node is deselected; the loop runs
                    // over a copy because the set may change while it does so.
                    if (SingleSelection)
                    {
                        foreach (TreeViewItemModel other in SelectedItems.ToList())
                        {
                            if (other != model)
                            {
                                other.IsSelected = false;
                            }
                        }
                    }
                    SelectedItems.Add(model);
                }
                else
                {
                    SelectedItems.Remove(model);
                }
                // Sends the whole selection after each change, not just this node.
                SendSelection();
            }
            else if (e.PropertyName == "IsExpanded")
            {
                SendChange(model.IsExpanded ? WidgetTreeChangeCommand.ChangeType.EXPAND : WidgetTreeChangeCommand.ChangeType.COLLAPSE,
                    new string[] { model.Tag });
            }
        }

        private void SendSelection()
        {
            SendChange(WidgetTreeChangeCommand.ChangeType.SELECT, SelectedItems.Select(m => m.Tag).ToArray());
        }

        private void SendChange(WidgetTreeChangeCommand.ChangeType type, string[] value)
        {
            if (muteServer || mainWindow == null)
            {
                return;
            }
            mainWindow.CommandManager.Run(new WidgetTreeChangeCommand(mainWindow, pathTag, viewTag, type, value, true));
        }

        /// <summary>
        /// The node of the tag anywhere in the tree, or null.
        /// </summary>
        public TreeViewItemModel GetTreeNode(string tag)
        {
            return Find(Children, tag);
        }

        public bool HasTreeNode(string tag)
        {
            return GetTreeNode(tag) != null;
        }

        /// <summary>
        /// Searches depth first in child order, skipping dummies; the first node with the tag wins,
        /// so a duplicated tag finds the earlier node.
        /// </summary>
        private static TreeViewItemModel Find(IEnumerable<TreeViewItemModel> items, string tag)
        {
            foreach (TreeViewItemModel item in items)
            {
                if (item.IsDummy)
                {
                    continue;
                }
                if (item.Tag == tag)
                {
                    return item;
                }
                TreeViewItemModel found = Find(item.Children, tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Selects the nodes of the tags (clearing the others when clearOthers); the server hears
        /// of it when notifyServer.
        /// </summary>
        public void SetSelection(IEnumerable<string> tags, bool clearOthers, bool notifyServer)
        {
            // The selection before the change is kept in tree order, to be compared with the
            // result below.
            List<TreeViewItemModel> before = SelectedItems.ToList();
            bool mute = muteServer;
            // Muted so that the per-node IsSelected and IsExpanded changes made here send nothing;
            // at most one SELECT follows at the end.
            muteServer = true;
            try
            {
                // Null tags count as none, and duplicate tags collapse in the set; with
                // clearOthers and no tags, every node is deselected.
                HashSet<string> wanted = new HashSet<string>(tags ?? new string[0]);
                if (clearOthers)
                {
                    foreach (TreeViewItemModel item in SelectedItems.ToList())
                    {
                        if (!wanted.Contains(item.Tag))
                        {
                            item.IsSelected = false;
                        }
                    }
                }
                foreach (string tag in wanted)
                {
                    TreeViewItemModel item = GetTreeNode(tag);
                    // Tags that match no node are skipped.
                    if (item != null)
                    {
                        // Ancestors are expanded so the node can be seen; this happens while
                        // muted, so no EXPAND is sent.
                        ExpandParents(item);
                        if (item.IsSelected)
                        {
                            // A node that is already selected gets ForceSelection instead of a
                            // second assignment.
                            item.ForceSelection();
                        }
                        else
                        {
                            item.IsSelected = true;
                        }
                    }
                }
            }
            finally
            {
                // Restores the caller's mute state rather than clearing it, so a call made from
                // inside ApplyChanges stays silent.
                muteServer = mute;
            }
            // The server hears of a change only (a click on the selected item sends nothing).
            if (notifyServer && !before.SequenceEqual(SelectedItems))
            {
                // Example: with [a, b] selected, SetSelection([b], true, true) leaves [b], which
                // differs, so one SELECT with [b] is sent.
                SendSelection();
            }
        }

        /// <summary>
        /// The server's selection: nothing is sent back.
        /// </summary>
        public void SetSelectionFromServer(IEnumerable<string> tags)
        {
            SetSelection(tags, true, false);
        }

        private void ExpandParents(TreeViewItemModel item)
        {
            // The walk stops when Parent is no longer a TreeViewItemModel, that is, above the top
            // level.
            TreeViewItemModel parent = item.Parent as TreeViewItemModel;
            while (parent != null)
            {
                parent.IsExpanded = true;
                parent = parent.Parent as TreeViewItemModel;
            }
        }

        /// <summary>
        /// The data tags (else the tags) of the selected nodes.
        /// </summary>
        public override string[] GetSelectionObjects()
        {
            // In tree order, since SelectedItems is sorted.
            return SelectedItems.Select(m => m.DataTag ?? m.Tag).ToArray();
        }

        /// <summary>
        /// Applies the server's tree changes. Each entry names a node by its tag (a tag of no
        /// node, or none, names the top of the tree); its children that are added, removed or
        /// moved items change the node's children, and a plain entry updates the node itself.
        /// </summary>
        public void ApplyChanges(List<NTreeItem> changes)
        {
            if (changes == null)
            {
                return;
            }
            bool mute = muteServer;
            // Muted for the whole batch, so labels, expansion and nodes added from the server are
            // not sent back.
            muteServer = true;
            try
            {
                foreach (NTreeItem change in changes)
                {
                    // A null tag and a tag that matches no node both give null, which ApplyChange
                    // treats as the top level.
                    TreeViewItemModel node = change.Tag == null ? null : GetTreeNode(change.Tag);
                    ApplyChange(node, change);
                }
            }
            finally
            {
                muteServer = mute;
            }
        }

        private void ApplyChange(TreeViewItemModel node, NTreeItem change)
        {
            // An entry that is itself an add, remove or move acts on the children of the node.
            if (change is NAddedTreeItem || change is NRemovedTreeItem || change is NMovedTreeItem)
            {
                ApplyChildChange(node, change);
                return;
            }
            if (node != null)
            {
                // Label and icon change only when given, while the tooltip and expansion are
                // always overwritten, so a missing tooltip clears it.
                if (change.Label != null)
                {
                    node.UpdateLabel(change.Label);
                }
                if (change.Icon != null)
                {
                    node.UpdateIcon(change.Icon);
                }
                node.ToolTipText = change.ToolTip;
                if (change.Unloaded)
                {
                    foreach (TreeViewItemModel child in node.Children)
                    {
                        Forget(child);
                    }
                    node.ReplaceChildrenWithDummy();
                }
                node.IsExpanded = change.Expanded;
            }
            if (change.Children != null)
            {
                foreach (NTreeItem child in change.Children)
                {
                    // Structural child entries act on this node's children, or on the top level
                    // when node is null; plain child entries recurse into the named child, and are
                    // skipped when node is null.
                    if (child is NAddedTreeItem || child is NRemovedTreeItem || child is NMovedTreeItem)
                    {
                        ApplyChildChange(node, child);
                    }
                    else if (node != null)
                    {
                        ApplyChange(node.GetChild(child.Tag), child);
                    }
                }
            }
        }

        private void ApplyChildChange(TreeViewItemModel parent, NTreeItem change)
        {
            if (change is NAddedTreeItem)
            {
                NAddedTreeItem added = (NAddedTreeItem)change;
                if (parent != null)
                {
                    parent.AddChild(added);
                    // The new node is taken at added.Position and its subtree is watched.
                    Watch(parent.Children[added.Position]);
                }
                else
                {
                    AddTopLevel(added, added.Position);
                }
            }
            else if (change is NRemovedTreeItem)
            {
                NRemovedTreeItem removed = (NRemovedTreeItem)change;
                ObservableCollection<TreeViewItemModel> children = parent != null ? parent.Children : Children;
                // The removed node is forgotten first, while it can still be found by position; an
                // out-of-range position skips that step.
                if (removed.Position < children.Count)
                {
                    Forget(children[removed.Position]);
                }
                if (parent != null)
                {
                    parent.RemoveChild(removed);
                }
                else
                {
                    Children.RemoveAt(removed.Position);
                    for (int i = removed.Position; i < Children.Count; i++)
                    {
                        Children[i].Position = i;
                    }
                }
            }
            else
            {
                NMovedTreeItem moved = (NMovedTreeItem)change;
                if (parent != null)
                {
                    parent.MoveChild(moved);
                }
                else
                {
                    Children.Move(moved.OldPosition, moved.NewPosition);
                    // A top-level move renumbers every child, since the nodes between the old and
                    // new positions shift: moving 0 to 2 among three makes the old 1 and 2 become
                    // 0 and 1.
                    for (int i = 0; i < Children.Count; i++)
                    {
                        Children[i].Position = i;
                    }
                }
            }
            // Positions changed, so the cached sort keys of the whole tree are rebuilt.
            ResetSortKeys(Children);
            // Re-inserting the selection re-sorts it by the new keys; a set ordered by stale keys
            // could misplace items or fail to find them.
            List<TreeViewItemModel> selected = SelectedItems.ToList();
            SelectedItems.Clear();
            foreach (TreeViewItemModel item in selected)
            {
                SelectedItems.Add(item);
            }
        }

        private static void ResetSortKeys(IEnumerable<TreeViewItemModel> items)
        {
            foreach (TreeViewItemModel item in items)
            {
                if (item.IsDummy)
                {
                    continue;
                }
                item.SortKey = null;
                ResetSortKeys(item.Children);
            }
        }
    }
}
