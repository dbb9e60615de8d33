/*
 * Shows a menu of expression actions as a filterable WPF tree and runs the action behind the
 * chosen node. PopulateExpressionTree(NMenu) turns the menu into an NTree, gives every node a
 * unique tag and records which action each tag stands for, then keeps the result as the full tree.
 * FilterExpressionTree builds a trimmed copy that holds only matching leaves and their ancestors,
 * and both paths rebuild the tree view through the widget factory. Arrow keys move the selection
 * over interactive leaves and collapsed branches, and a double click or confirmed selection runs
 * the action stored under the selected tag. The widget factory must be set and the tree populated
 * before filtering, navigation or label updates, since these read fullTree and treeView.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using Rennetor;
using Rennetor.Command;
using Rennetor.NData;
using RallaVik;

namespace IxteTia.Controls
{
    /// <summary>
    /// Interaction logic for ExpressionTree.xaml
    /// </summary>
    public partial class ExpressionTree : UserControl
    {
        NWidgetToWpf widgetFactory = null;
        NTree fullTree = null;
        /// <summary>
        /// Closed after a selected action has run; may stay null when the tree is not hosted in a
        /// popup.
        /// </summary>
        Popup popup = null;
        const int MAXFILTEREDITEMS = 50;
        /// <summary>
        /// Localized text for the overflow entry, loaded once on the first filter that exceeds
        /// MAXFILTEREDITEMS and shared by all instances.
        /// </summary>
        static string moreHits = null;
        MultiTreeView treeView = null;
        public ExpressionCompletionBox expressionCompletionBox;
        /// <summary>
        /// Passed to WidgetUtil.GetArguments when an action runs, so the action's arguments are
        /// built against this element.
        /// </summary>
        private FrameworkElement target = null;
        /// <summary>
        /// Maps each tree tag produced by AssignTreeTag for an action to that action; menu nodes
        /// and the overflow entry get no entry here.
        /// </summary>
        private Dictionary<string, NAction> expressionActions = new Dictionary<string, NAction>();
        /// <summary>
        /// Tags already handed out in the current build; cleared before each rebuild so the same
        /// menu shape yields the same tags again.
        /// </summary>
        private HashSet<string> treeTags = new HashSet<string>();
        /// <summary>
        /// Text and icon for the context-menu entry, kept so the handler can be hooked again on
        /// each newly built tree view.
        /// </summary>
        private Tuple<string, string> contextMenuInfo = null;

        public ExpressionTree()
        {
            InitializeComponent();
        }

        public ExpressionTree(NWidgetToWpf widgetFactory)
        {
            InitializeComponent();
            this.widgetFactory = widgetFactory;            
        }

        public void SetWidgetFactory(NWidgetToWpf widgetFactory)
        {
            this.widgetFactory = widgetFactory;            
        }

        public void SetPopup(Popup popup)
        {
            this.popup = popup;
        }

        public void SetExpressionCompletionBox(ExpressionCompletionBox expressionCompletionBox)
        {
            this.expressionCompletionBox = expressionCompletionBox;
        }

        /// <summary>
        /// Loads the localized text lazily and only once, because moreHits is static.
        /// </summary>
        static void InitLocalizedStrings()
        {
            if (moreHits == null) {
                moreHits = FlLocale.getString("More_hits_are_available");
            }
        }


        /// <summary>
        /// Arrow keys are routed to the tree navigation below and marked handled, so the tree
        /// view's own arrow handling does not also move or expand items.
        /// </summary>
        private void ExpressionTreeGrid_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Left) {                
                CollapseExpressionNode();
                e.Handled = true;                
            } else if (e.Key == Key.Right) {                
                ExpandExpressionNode();
                e.Handled = true;                
            } else if (e.Key == Key.Down) {                
                SelectNextExpression();
                e.Handled = true;                
            } else if (e.Key == Key.Up) {                
                SelectPreviousExpression();
                e.Handled = true;                
            }
        }

        public void FilterExpressionTree(string searchExpr, bool exprOnly)
        {
            FilterExpressionTree(searchExpr, exprOnly, false);
        }


        /// <summary>
        /// An empty search string shows the full tree unfiltered; otherwise the search is
        /// lowercased and a filtered copy of fullTree is built from new NTreeItem objects that
        /// reuse the original labels and tags.
        /// </summary>
        public void FilterExpressionTree(string searchExpr, bool exprOnly, bool matchAnySubstring)
        {
            if (searchExpr.Length > 0) {
                searchExpr = searchExpr.ToLower();
                NTree filteredTree = new NTree();
                // A one-element array so every recursive CreateFilteredTree call adds to the same
                // running count of matched leaves.
                int[] nAdded = { 0 };
                foreach (NTreeItem masterChild in fullTree.Children) {
                    NTreeItem child = new NTreeItem();
                    child.Label = masterChild.Label;
                    child.Tag = masterChild.Tag;
                    // A top-level branch is kept only if something below it matched, while a
                    // top-level leaf is added straight to the filtered root when it matches.
                    if (masterChild.Children.Count > 0) {
                        bool result = CreateFilteredTree(masterChild, child.Children, searchExpr, exprOnly, matchAnySubstring, nAdded);
                        if (result && masterChild.Children.Count > 0) {
                            filteredTree.Children.Add(child);
                        }
                        // Stops once more than MAXFILTEREDITEMS leaves were added; for example the
                        // 51st match ends the scan and an overflow entry is appended.
                        if (nAdded[0] > MAXFILTEREDITEMS) {
                            break;
                        }
                    } else {
                        CreateFilteredTree(masterChild, filteredTree.Children, searchExpr, exprOnly, matchAnySubstring, nAdded);
                    }
                }
                // The overflow entry carries the tag "#morehits#", which has no action, so
                // selecting it runs nothing.
                if (nAdded[0] > MAXFILTEREDITEMS) {
                    InitLocalizedStrings();
                    NTreeItem noMoreItem = new NTreeItem();
                    noMoreItem.Label = new NTreeLabel();
                    noMoreItem.Label.MainText = moreHits + "...";
                    noMoreItem.Tag = "#morehits#";
                    filteredTree.Children.Add(noMoreItem);
                }
                PopulateExpressionTree(filteredTree, true);
            } else {
                PopulateExpressionTree(fullTree, false);
            }
            // The tree view was just recreated, so the context-menu handler has to be hooked to
            // the new one.
            InitContextMenuAction();
        }


        /// <summary>
        /// Recursively copies the matching part of master into copyList and returns whether
        /// anything matched: a leaf is copied only if its label matches, and a branch is copied as
        /// a new node only if at least one descendant was copied.
        /// </summary>
        private bool CreateFilteredTree(NTreeItem master, List<NTreeItem> copyList, string searchStr, bool exprOnly, bool matchAnySubstring, int[] nAdded)
        {
            if (master.Children.Count == 0) {
                if (MatchString(master.Label.MainText, searchStr, exprOnly, matchAnySubstring)) {
                    NTreeItem item = new NTreeItem();
                    item.Label = master.Label;
                    item.Tag = master.Tag;
                    copyList.Add(item);
                    nAdded[0]++;
                    return true;
                } else {
                    return false;
                }
            } else {
                // Child leaves are added directly to copyList, while child branches get their own
                // new node that is added only when its subtree matched.
                bool hasMatches = false;
                foreach (NTreeItem masterChild in master.Children) {
                    if (masterChild.Children.Count > 0) {
                        NTreeItem child = new NTreeItem();
                        child.Label = masterChild.Label;
                        child.Tag = masterChild.Tag;
                        bool result = CreateFilteredTree(masterChild, child.Children, searchStr, exprOnly, matchAnySubstring, nAdded);
                        if (result) {
                            copyList.Add(child);
                        }
                        // Once the limit is passed, returning true keeps the partly filled branch,
                        // and each enclosing call returns as well, ending the walk.
                        if (nAdded[0] > MAXFILTEREDITEMS) {
                            return true;
                        }
                        hasMatches |= result;
                    } else {
                        bool result = CreateFilteredTree(masterChild, copyList, searchStr, exprOnly, matchAnySubstring, nAdded);
                        hasMatches |= result;
                    }
                }
                return hasMatches;
            }
        }
        /// <summary>
        /// With exprOnly the label is first cut down to its expression part and matched again
        /// without exprOnly, so matchAnySubstring is false for the cut text; otherwise searchStr
        /// must start the label or follow one of the delimiters, unless matchAnySubstring accepts
        /// any position.
        /// </summary>
        private bool MatchString(string label, string searchStr, bool exprOnly, bool matchAnySubstring)
        {
            int indexOfBrace = label.IndexOf("(");
            int indexOfEndBrace = label.IndexOf(")");
            int indexOfMinus = label.IndexOf(" - ");

            if (exprOnly) {  
                // A label such as "sum(x) - Sum of values" has ")" right before " - " and "("
                // before it, so only "sum" is matched; a label like "abs - absolute" has no such
                // brace and is cut at " - " to "abs".
                if ((indexOfMinus >= 0) && ((indexOfEndBrace == (indexOfMinus - 1)) && (indexOfBrace < indexOfEndBrace))) {
                    return MatchString(label.Substring(0, indexOfBrace), searchStr, false, false);
                } else if (indexOfMinus >= 0) {
                    return MatchString(label.Substring(0, indexOfMinus), searchStr, false, false);
                } else {
                    return MatchString(label, searchStr, false, false);
                }
            } else {
                // The label is lowercased here to compare with the already lowercased search
                // string.
                char[] delimiters = { '(', ')', ' ', ',', '.' };
                label = label.ToLowerInvariant();
                int labelPos = label.IndexOf(searchStr);
                if (labelPos < 0) {
                    return false;
                }
                // For example "val" in "sum of values" is found at 7 after a space and matches,
                // while "um" in "sum(x)" is found at 1 after "s" and fails unless
                // matchAnySubstring is set.
                if ((labelPos == 0 || IsDelimeter(label[labelPos - 1], delimiters) || matchAnySubstring)) {
                    return true;
                }
                // The first hit was mid-word, so later occurrences are searched for one that
                // follows a delimiter; the scan ends with false when no further occurrence exists.
                while (labelPos < label.Length - 1) {
                    labelPos = label.IndexOf(searchStr, labelPos + 1);
                    if (labelPos < 0) {
                        return false;
                    }
                    if ((labelPos > 0) && IsDelimeter(label[labelPos - 1], delimiters)) {
                        return true;
                    }
                }
                return false;
            }
        }

        private bool IsDelimeter(char ch, char[] delimiters) 
        {
            for (int i = 0; i < delimiters.Length; i++) {
                if (delimiters[i] == ch) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Runs the action of the first selected node through WidgetUtil.RunAction, using the main
        /// window, the view tag, the action's context and either its widget path tag or widget tag
        /// depending on its context type; nodes whose tag has no recorded action do nothing.
        /// </summary>
        public void AddSelectedExpression()
        {
            MultiTreeViewModel viewmodel = treeView.DataContext as MultiTreeViewModel;
            var selected = viewmodel.SelectedItems;
            if (viewmodel.SelectedItems.Count > 0) {
                TreeViewItemModel selectedItem = viewmodel.SelectedItems.ElementAt(0);
                if (expressionActions.ContainsKey(selectedItem.Tag)) {
                    NAction action = expressionActions[selectedItem.Tag];
                    WidgetUtil.RunAction(widgetFactory.GetMainWindow(), ((NMenuItem)action).Tag, widgetFactory.viewTag,
                        action.Context, action.GetContextType() == NAction.ActionContextType.WIDGET_PATH ? action.WidgetPathTag : action.WidgetTag, null, action.IsBlocking, 
                        WidgetUtil.GetArguments(widgetFactory.GetMainWindow(), action, target), false, false, null);
                    // The popup is closed only after an action actually ran.
                    if (popup != null) {
                        popup.IsOpen = false;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds fullTree from a menu: the menu's own node is dropped and its children become
        /// the top level of the tree; if the menu has no actions at any depth the tree stays empty.
        /// </summary>
        public void PopulateExpressionTree(NMenu menu)
        {            
            treeTags.Clear();
            NTreeItem item = NMenuToNTree(menu);
            fullTree = new NTree();
            if (item != null) {
                foreach (NTreeItem child in item.Children) {
                    fullTree.Children.Add(child);
                }
            }
            PopulateExpressionTree(fullTree, false);
        }


        /// <summary>
        /// Replaces whatever tree view the grid held with a new MultiTreeView in single-selection
        /// mode that grows and fills both ways; double click and confirmed selection both let the
        /// completion box select its replace part before the action runs.
        /// </summary>
        private void PopulateExpressionTree(NTree tree, bool filteredTree)
        {
            ExpressionTreeGrid.Children.Clear();
            tree.SelectionMode = "SINGLE";
            tree.LayoutInfo = new NLayoutInfo();
            tree.LayoutInfo.Grow = "B";
            tree.LayoutInfo.Fill = "B";
            treeView = widgetFactory.AddTree(ExpressionTreeGrid, tree, true) as MultiTreeView;
            treeView.DoubleClick += (s,e) => {
                if (expressionCompletionBox != null) {
                    expressionCompletionBox.SelectReplacePart();
                }
                AddSelectedExpression();
            };

            treeView.SelectionConfirmed += (s,e) => {
                if (expressionCompletionBox != null) {
                    expressionCompletionBox.SelectReplacePart();
                }
                AddSelectedExpression();
            };

            MultiTreeViewModel viewmodel = treeView.DataContext as MultiTreeViewModel;
            // A filtered tree is fully expanded and its first selectable leaf is selected; the
            // full tree selects its first top-level node instead.
            if (filteredTree) {
                ExpandAll(viewmodel.Children);
                TreeViewItemModel firstItem = FindFirstSelectableLeaf(viewmodel, false);                
                if (firstItem != null) {
                    SelectTreeItem(firstItem);
                }
            } else {
                if (viewmodel.Children.Count > 0) {
                    SelectTreeItem(viewmodel.Children.ElementAt(0));
                }
            }
        }


        /// <summary>
        /// Refreshes labels in the existing tree view without rebuilding it: the menu is converted
        /// again into a new fullTree and each new node, visited breadth-first, updates the label of
        /// the view node with the same tag. Nodes missing from the view are skipped, and treeView
        /// must already exist.
        /// </summary>
        public void UpdateExpressionTree(NMenu menu)
        {
            treeTags.Clear();
            NTreeItem item = NMenuToNTree(menu);
            fullTree = new NTree();
            if (item != null) {
                MultiTreeViewModel viewModel = treeView.DataContext as MultiTreeViewModel;
                Queue<NTreeItem> itemQueue = new Queue<NTreeItem>();
                foreach (NTreeItem child in item.Children) {
                    fullTree.Children.Add(child);
                    itemQueue.Enqueue(child);
                }
                while (itemQueue.Count > 0) {
                    NTreeItem childItem = itemQueue.Dequeue();
                    if (viewModel.HasTreeNode(childItem.Tag)) {
                        viewModel.GetTreeNode(childItem.Tag).UpdateLabel(childItem.Label);
                    }
                    childItem.Children.ForEach(x => itemQueue.Enqueue(x));
                }
            }
        }


        private void ExpandAll(ObservableCollection<TreeViewItemModel> items)
        {
            foreach (TreeViewItemModel child in items) {
                child.IsExpanded = true;
                ExpandAll(child.Children);
            }
        }


        /// <summary>
        /// Converts a menu item into a tree node: an action becomes a leaf that is selectable by
        /// keyboard only if the action is enabled, and a menu becomes a branch with its converted
        /// children; menus with no action anywhere below them, and any other item type, yield null.
        /// </summary>
        private NTreeItem NMenuToNTree(NMenuItem nMenuItem)
        {
            if (nMenuItem is NAction) {
                NAction action = (NAction)nMenuItem;
                NTreeItem treeItem = new NTreeItem();
                treeItem.Label = new NTreeLabel();
                treeItem.Label.MainText = action.Text;
                treeItem.Label.Enabled = true;
                treeItem.Label.IsInteractive = action.IsEnabled;
                treeItem.Tag = AssignTreeTag(action);
                // Records the action under its unique tag so AddSelectedExpression and the context
                // menu can find it later.
                expressionActions[treeItem.Tag] = action;
                return treeItem;
            } else if (nMenuItem is NMenu) {
                if (!IsEmpty((NMenu)nMenuItem)){
                    NMenu menu = (NMenu)nMenuItem;
                    NTreeItem treeItem = new NTreeItem();
                    treeItem.Label = new NTreeLabel();
                    treeItem.Label.MainText = menu.Text;
                    treeItem.Label.Enabled = true;
                    treeItem.Tag = AssignTreeTag(menu);
                    treeItem.Expanded = menu.DefaultExpandedInTree;
                    foreach (NMenuItem item in menu.Items) {
                        NTreeItem childTreeItem = NMenuToNTree(item);
                        if (childTreeItem != null) {
                            treeItem.Children.Add(childTreeItem);
                        }
                    }
                    return treeItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns false as soon as a direct child is an action and otherwise true only if every
        /// submenu is empty too; a menu with no items counts as empty.
        /// </summary>
        private bool IsEmpty(NMenu nMenu)
        {
            bool result = true;
            foreach (NMenuItem item in nMenu.Items) {
                if (item is NAction) {
                    return false;
                } else if (item is NMenu) {
                    result &= IsEmpty((NMenu)item);
                }
            }
            return result;
        }


        /// <summary>
        /// Returns the item's tag if unused, otherwise appends the lowest free number from 2
        /// upward: a tag "abs" seen three times becomes "abs", "abs2" and "abs3".
        /// </summary>
        private string AssignTreeTag(NMenuItem nMenuItem)
        {
            string initialTag = nMenuItem.Tag;
            if (!treeTags.Contains(initialTag)) {
                treeTags.Add(initialTag);
                return initialTag;
            } else {
                int number = 2;
                while (treeTags.Contains(initialTag + number)) {
                    number++;
                }
                treeTags.Add(initialTag + number);
                return initialTag + number;
            }
        }


        /// <summary>
        /// Selects the item and scrolls the tree view so the selection is visible.
        /// </summary>
        private void SelectTreeItem(TreeViewItemModel item)
        {
            item.IsSelected = true;
            treeView.ScrollToFirstSelected();
        }


        /// <summary>
        /// Follows the first child down while the first node is an expanded branch, and selects the
        /// first node that is an interactive leaf or is not expanded.
        /// </summary>
        private void SelectFirstLeafNode(ObservableCollection<TreeViewItemModel> items)
        {
            if (items.Count > 0) {
                if ((items[0].Children.Count == 0 && items[0].IsInteractive) || !items[0].IsExpanded) {
                    SelectTreeItem(items[0]);
                } else {
                    SelectFirstLeafNode(items[0].Children);
                }
            }
        }


        /// <summary>
        /// Moves the selection to the next selectable node in visual order; with nothing selected
        /// it selects the first leaf, and at the end of the tree the selection stays where it is.
        /// </summary>
        public void SelectNextExpression()
        {
            MultiTreeViewModel viewmodel = treeView.DataContext as MultiTreeViewModel;
            var selected = viewmodel.SelectedItems;
            if (viewmodel.SelectedItems.Count == 0) {
                SelectFirstLeafNode(viewmodel.Children);                
            } else {
                TreeViewItemModel selectedItem = viewmodel.SelectedItems.ElementAt(0);
                ITreeViewItemModelContainer parent = selectedItem.Parent;
                if (parent != null) {
                    // The next node lies inside the parent when the item has a later sibling, or
                    // when it is the last sibling but is an expanded branch whose children come
                    // next.
                    if ((selectedItem.Position < (parent.Children.Count - 1))
                        || ((selectedItem.Position == (parent.Children.Count - 1)) && (selectedItem.Children.Count > 0) && selectedItem.IsExpanded)) {
                        TreeViewItemModel nextItem;
                        // An expanded branch continues into its own children first; otherwise the
                        // search starts at the next sibling.
                        if ((selectedItem.Children.Count > 0) && selectedItem.IsExpanded) {
                            nextItem = FindFirstSelectableLeaf(selectedItem, true);
                        } else {
                            nextItem = FindFirstSelectableLeaf(parent, true, selectedItem.Position + 1);                            
                        }
                        if (nextItem != null) {
                            selectedItem.IsSelected = false;
                            SelectTreeItem(nextItem);
                        }
                    } else {
                        // The item is the last child, so the walk climbs until it reaches an
                        // ancestor that is not the last child of its own parent and continues
                        // after that ancestor.
                        int position = parent.Position;
                        ITreeViewItemModelContainer node = parent.Parent;
                        while (node != null && (position == (node.Children.Count - 1))) {
                            parent = node;
                            position = parent.Position;
                            node = node.Parent;
                        }
                        if (node != null) {
                            TreeViewItemModel nextItem = FindFirstSelectableLeaf(node, true, parent.Position + 1); 
                            if (nextItem != null) {
                                selectedItem.IsSelected = false;
                                SelectTreeItem(nextItem);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Scans the parent's children from index from, forward or backward, and returns the first
        /// interactive leaf or collapsed branch; an expanded branch is searched from its first or,
        /// in reverse, last child and is returned itself if nothing inside qualifies.
        /// Non-interactive leaves are skipped, and a start index of -1 or past the end scans
        /// nothing.
        /// </summary>
        private TreeViewItemModel FindFirstSelectableLeaf(ITreeViewItemModelContainer parent, bool allowParents, int from = 0, bool reverse = false)
        {
            int i = from;            
            while (i < parent.Children.Count && i > -1) {
                TreeViewItemModel item = parent.Children[i];
                if ((item.Children.Count == 0 && item.IsInteractive) || (item.Children.Count > 0 && !item.IsExpanded)) {
                    return item;
                } else if (item.Children.Count > 0 && item.IsExpanded) {
                    int newFrom = reverse ? item.Children.Count - 1 : 0;
                    TreeViewItemModel subItem = FindFirstSelectableLeaf(item, false, newFrom, reverse);
                    if (subItem != null) {
                        return subItem;
                    } else {
                        return item;
                    }
                } else if (reverse) {
                    i--;
                } else {
                    i++;
                }
            }
            // When the scan runs off the end and allowParents is set, the search continues in the
            // grandparent from the sibling after (or before, in reverse) this parent; nested calls
            // pass false so only the outer call climbs.
            if (allowParents && parent.Parent != null) {
                int newFrom = reverse ? parent.Position - 1 : parent.Position + 1;
                return FindFirstSelectableLeaf(parent.Parent, allowParents, newFrom, reverse);
            } else {
                return null;
            }    
        }

        /// <summary>
        /// Moves the selection to the previous selectable node in visual order, descending into the
        /// last child of expanded branches via the reverse search; with nothing selected it selects
        /// the first leaf.
        /// </summary>
        public void SelectPreviousExpression()
        {

            MultiTreeViewModel viewmodel = treeView.DataContext as MultiTreeViewModel;
            var selected = viewmodel.SelectedItems;
            if (viewmodel.SelectedItems.Count == 0) {
                SelectFirstLeafNode(viewmodel.Children);                
            } else {
                TreeViewItemModel selectedItem = viewmodel.SelectedItems.ElementAt(0);
                ITreeViewItemModelContainer parent = selectedItem.Parent;
                if (parent != null) {
                    if (selectedItem.Position > 0) {
                        TreeViewItemModel previousItem = FindFirstSelectableLeaf(parent, true, selectedItem.Position - 1, true);
                        if (previousItem != null) {
                            selectedItem.IsSelected = false;
                            SelectTreeItem(previousItem);
                        }
                    } else {
                        // The item is the first child, so the walk climbs until it reaches an
                        // ancestor with an earlier sibling and searches backward from there; at
                        // the top of the tree nothing changes.
                        int position = parent.Position;
                        ITreeViewItemModelContainer node = parent.Parent;
                        while (node != null && position == 0) {
                            parent = node;
                            position = parent.Position;
                            node = node.Parent;
                        }
                        if (node != null) {
                            TreeViewItemModel previousItem = FindFirstSelectableLeaf(node, true, parent.Position - 1, true);
                            if (previousItem != null) {
                                selectedItem.IsSelected = false;
                                SelectTreeItem(previousItem);
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Expands the selected node, or selects the first leaf when nothing is selected.
        /// </summary>
        public void ExpandExpressionNode()
        {
            MultiTreeViewModel viewmodel = treeView.DataContext as MultiTreeViewModel;
            var selected = viewmodel.SelectedItems;
            if (viewmodel.SelectedItems.Count == 0) {
                SelectFirstLeafNode(viewmodel.Children);
            } else {
                TreeViewItemModel selectedItem = viewmodel.SelectedItems.ElementAt(0);
                selectedItem.IsExpanded = true;
            }
        }


        /// <summary>
        /// Collapses an expanded branch; otherwise moves the selection to the parent when that
        /// parent is a tree item, so a top-level node stays selected.
        /// </summary>
        public void CollapseExpressionNode()
        {
            MultiTreeViewModel viewmodel = treeView.DataContext as MultiTreeViewModel;
            var selected = viewmodel.SelectedItems;
            if (viewmodel.SelectedItems.Count == 0) {
                SelectFirstLeafNode(viewmodel.Children);
            } else {
                TreeViewItemModel selectedItem = viewmodel.SelectedItems.ElementAt(0);
                if (selectedItem.IsExpanded && (selectedItem.Children.Count > 0)) {
                    selectedItem.IsExpanded = false;
                } else if (selectedItem.Parent != null && selectedItem.Parent is TreeViewItemModel) {
                    selectedItem.IsSelected = false;
                    SelectTreeItem((TreeViewItemModel)selectedItem.Parent);
                }
            }
        }



        /// <summary>
        /// Stores the text and icon and hooks a context-menu handler on the current tree view; for
        /// an enabled node with a recorded action, a one-item menu is built from the action
        /// returned by GetCopy, renamed and given the icon, and the node's context menu opens only
        /// if WidgetUtil.GetContextMenu returns true.
        /// </summary>
        public void InitContextMenuAction(string text, string icon)
        {
            contextMenuInfo = new Tuple<string, string>(text, icon);
            treeView.ContextMenuOpening += (s,e) => {
                // The event source may be an inner element, so the visual tree is searched upward
                // for the containing tree item; clicks outside any item are ignored.
                MultiTreeViewItem item = MineLia.Util.ControlsUtil.VisualUpwardSearch<MultiTreeViewItem>(e.OriginalSource as DependencyObject) as MultiTreeViewItem;
                if (item == null) {
                    return;
                }
                if (!item.IsEnabled) {
                    return;
                }
                TreeViewItemModel viewItem = (TreeViewItemModel)item.Header;
                string itemTag = viewItem.Tag;
                if (expressionActions.ContainsKey(itemTag)) {                    
                    NAction action = expressionActions[itemTag].GetCopy();
                    action.Text = text;
                    NIcon iconx = new NIcon();
                    iconx.Name = icon;
                    action.Icon = iconx;
                    NMenu menu = new NMenu();
                    menu.Items.Add(action);
                    bool result = WidgetUtil.GetContextMenu(widgetFactory.GetMainWindow(), item.ContextMenu, menu, widgetFactory.viewTag);
                    ((MenuBase)item.ContextMenu).Visibility = Visibility.Visible;
                    ((ContextMenu)item.ContextMenu).IsOpen = result;
                }
            };
        }

        /// <summary>
        /// Re-hooks the handler with the stored text and icon after the tree view is rebuilt; does
        /// nothing until the public overload has been called once.
        /// </summary>
        private void InitContextMenuAction() 
        {
            if (contextMenuInfo != null) {
                InitContextMenuAction(contextMenuInfo.Item1, contextMenuInfo.Item2);
            }
        }

        public void SetTarget(FrameworkElement target) 
        {
            this.target = target;
        }
    }
}
