/*
 * Holds three WPF view-model and control types that sit behind the user interface: a text holder
 * that reports changes, a toolbar button whose click behavior depends on its button type, and a
 * tree node model built from Rennetor.NData tree items. TextModel and TreeViewItemModel raise
 * PropertyChanged so bound views refresh. ToolBarButton opens its context menu either from a click
 * on its split-arrow template part or from the Up and Down keys. TreeViewItemModel holds its
 * children in an ObservableCollection and keeps each child's Position equal to its index after
 * every add, remove or move. It also walks that structure in pre-order for keyboard navigation and
 * for prefix search.
 */
using Rennetor.NData;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;

namespace IxteTia.Controls
{
    /// <summary>
    /// Text field displays text. Optionally may be editable. Two
    /// types are available: single-line and multi-line. The single-line
    /// text field traditionally looks like a rectangular region
    /// containing text; it may be set to non-editable (in which case
    /// users cannot modify the text) or editable (in which case
    /// users can change the text).
    /// </summary>
    public class TextModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Raised only through FirePropertyChanged, and only when Text really changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private string text;

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                // Null is stored as an empty string, so Text never returns null once it has been
                // set.
                if (value == null) value = "";
                if (value != text)
                {
                    this.text = value;
                    this.FirePropertyChanged("Text");
                }
            }
        }

        public TextModel(string text)
        {
            if (text == null)
            {
                this.Text = "";
            }
            else
            {
                this.Text = text;
            }
        }

        /// <summary>
        /// Protected so that derived models can raise change events for their own properties.
        /// </summary>
        protected void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
    /// <summary>
    /// The template may provide an element named PART_split; OnApplyTemplate looks it up to detect
    /// clicks on the split arrow.
    /// </summary>
    [TemplatePart(Name = "PART_split", Type = typeof(UIElement))]
    public class ToolBarButton : System.Windows.Controls.Primitives.ToggleButton
    {
        private const string PART_split = "PART_split";
        /// <summary>
        /// Chooses how OnClick leaves IsChecked after a click. Arrow and Push act as plain push
        /// buttons, Toggle keeps its state, Radio stays checked, and Menu opens the menu.
        /// </summary>
        public enum Type { Arrow, Menu, Push, Toggle, Radio }

        /// <summary>
        /// Raised by openMenu before the context menu opens, so a handler can still assign or fill
        /// ContextMenu.
        /// </summary>
        public event PropertyChangedEventHandler OpenMenu;

        public string HiddenText;

        public static readonly DependencyProperty ButtonTypeProperty = DependencyProperty.Register("ButtonType", typeof(Type), typeof(ToolBarButton),
            new UIPropertyMetadata(Type.Push));

        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon",
            typeof(System.Windows.Media.Imaging.BitmapSource), typeof(ToolBarButton),
            new UIPropertyMetadata(null));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ToolBarButton),
            new UIPropertyMetadata(null));

        public static readonly DependencyProperty SplitImageProperty = DependencyProperty.Register("SplitImage",
            typeof(System.Windows.Media.Imaging.BitmapSource), typeof(ToolBarButton), new UIPropertyMetadata(null));

        /// <summary>
        /// Set while the mouse is over the split arrow, by the handlers attached in
        /// OnApplyTemplate. OnClick reads it to send the click to the menu instead.
        /// </summary>
        protected bool IsMouseOverArrow { get; private set; }

        private System.Windows.UIElement splitArrow;

        public ToolBarButton()
        {
            // Gives every button a default split-arrow image; a template or caller can override
            // it.
            this.SplitImage = WidgetUtil.GetImageSource("chevron_center.png");
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The cast yields null if the template has no PART_split or it is not a UIElement. The
            // button then works without split behavior and IsMouseOverArrow stays false.
            splitArrow = this.GetTemplateChild(PART_split) as System.Windows.UIElement;
            if (splitArrow != null)
            {
                splitArrow.MouseEnter += (object s, System.Windows.Input.MouseEventArgs e) =>
                    {
                        IsMouseOverArrow = true;
                    };
                // Leaving the arrow clears the hover flag, so later clicks on the button body act
                // as normal clicks.
                splitArrow.MouseLeave += (object s, System.Windows.Input.MouseEventArgs e) =>
                    {
                        IsMouseOverArrow = false;
                        // For Arrow buttons the context menu is dropped when the mouse leaves the
                        // arrow, so a menu assigned through OpenMenu does not carry over.
                        if (Type.Arrow.Equals(ButtonType))
                        {
                            ContextMenu = null;
                        }
                    };
            }
        }
        protected override void OnClick()
        {
            // A click on the arrow skips base.OnClick. The toggle state then stays as it was and
            // the Click event is not raised; only the menu opens.
            if (IsMouseOverArrow) openMenu();
            else
            {
                base.OnClick();
                // base.OnClick has already toggled IsChecked, and this switch corrects the result
                // by type. For example, a Push button that was unchecked becomes checked by the
                // toggle and is set back to false here.
                switch (this.ButtonType)
                {
                    case Type.Menu:
                        this.openMenu();
                        this.IsChecked = false;
                        break;
                    case Type.Push:
                    case Type.Arrow:
                        this.IsChecked = false;
                        break;
                    case Type.Toggle:
                        break;
                    // Forcing true means a second click on an already checked Radio button does
                    // not uncheck it.
                    case Type.Radio:
                        this.IsChecked = true;
                        break;
                }
            }
        }

        public Type ButtonType
        {
            get
            {
                return (Type)GetValue(ButtonTypeProperty);
            }
            set
            {
                SetValue(ButtonTypeProperty, value);
            }
        }

        public System.Windows.Media.Imaging.BitmapSource Icon
        {
            get
            {
                return (System.Windows.Media.Imaging.BitmapSource)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        public string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        public System.Windows.Media.Imaging.BitmapSource SplitImage
        {
            get
            {
                return (System.Windows.Media.Imaging.BitmapSource)this.GetValue(SplitImageProperty);
            }
            set
            {
                this.SetValue(SplitImageProperty, value);
            }
        }

        public bool ReturnAfterCompletion { get; set; }

        /// <summary>
        /// The GUI element which returns from Zoom mode.
        /// </summary>
        public System.Windows.FrameworkElement ReturnAddress { get; set; }

        public bool ForceText { get; set; }

        /// <summary>
        /// Event handlers run before the menu is shown, so a ContextMenu they attach opens in the
        /// same call.
        /// </summary>
        private void openMenu()
        {
            if (OpenMenu != null)
            {
                OpenMenu(this, new PropertyChangedEventArgs("OpenMenu"));
            }
            if (this.ContextMenu != null)
            {
                this.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Up and Down open the menu instead of reaching base handling. Marking the event handled
        /// stops it from moving focus or bubbling further.
        /// </summary>
        protected override void OnKeyDown(System.Windows.Input.KeyEventArgs e)
        {
            if (e != null
                && (System.Windows.Input.Key.Down == e.Key || System.Windows.Input.Key.Up == e.Key))
            {
                this.openMenu();
                e.Handled = true;
            }
            else
            {
                base.OnKeyDown(e);
            }
        }
    }

    /// <summary>
    /// Tree node view model. Nodes are built recursively from NTreeItem data, then kept in sync by
    /// AddChild, RemoveChild and MoveChild, which renumber Position so it always matches the
    /// child's index in its parent.
    /// </summary>
    public class TreeViewItemModel
        : INotifyPropertyChanged, ITreeViewItemModelContainer
    {
        /// <summary>
        /// One shared "Loading..." placeholder, used as the single child of nodes whose children
        /// are not loaded yet. It comes from the private constructor, so its Parent and Children
        /// are null and it is not expanded.
        /// </summary>
        private static readonly TreeViewItemModel DUMMY_CHILD = new TreeViewItemModel();

        private bool isExpanded;
        private bool isSelected;
        private bool isRemovable;
        private System.Windows.Media.ImageSource icon;
        private string mainLabel;
        private string identifierLabel;
        private string additionalLabel;
        private string toolTip;

        /// <summary>
        /// The parent item of this item.
        /// </summary>
        public ITreeViewItemModelContainer Parent { get; protected set; }

        /// <summary>
        /// A zero-indexed number that tells where this item are put among its siblings.
        /// </summary>
        public int Position { get; set; }

        /// <summary>
        /// Label which uniquely identifies the TreeItem.
        /// </summary>
        public string Tag { get; protected set; }

        /// <summary>
        /// Some kind of internal unique retrieving key
        /// </summary>
        public string DataTag { get; set; }

        /// <summary>
        /// True if the item is a "Loading..." dummy element.
        /// </summary>
        public bool IsDummy { get; protected set; }

        /// <summary>
        /// Get the icon of the label.
        /// </summary>
        public System.Windows.Media.ImageSource Icon
        {
            get
            {
                return icon;
            }
            // Unlike the public flag setters, the label and icon setters raise PropertyChanged on
            // every assignment, even when the value has not changed.
            private set
            {
                icon = value;
                this.FirePropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Basic text for the label.
        /// </summary>
        public string MainLabel
        {
            get
            {
                return mainLabel;
            }
            private set
            {
                mainLabel = value;
                this.FirePropertyChanged("MainLabel");
            }
        }

        /// <summary>
        /// Identifier shown in parentheses, e.g., "phi"
        /// </summary>
        public string IdentifierLabel
        {
            get
            {
                return identifierLabel;
            }
            private set
            {
                identifierLabel = value;
                this.FirePropertyChanged("IdentifierLabel");
            }
        }

        /// <summary>
        /// Additional text for the label
        /// </summary>
        public string AdditionalLabel
        {
            get
            {
                return additionalLabel;
            }
            private set
            {
                additionalLabel = value;
                this.FirePropertyChanged("AdditionalLabel");
            }
        }

        /// <summary>
        /// Whether the label is enabled.
        /// </summary>
        private bool isLabelEnabled = true;

        public bool IsLabelEnabled
        {
            get
            {
                return isLabelEnabled;
            }
            set
            {
                if (!value.Equals(this.isLabelEnabled))
                {
                    this.isLabelEnabled = value;
                    this.FirePropertyChanged("IsLabelEnabled");
                }
            }
        }



        /// <summary>
        /// Whether you can interact with the node by single clicking (as opposed to having
        /// to double-left-click)
        /// </summary>
        private bool isInteractive = true;

        public bool IsInteractive
        {
            get
            {
                return isInteractive;
            }
            set
            {
                if (value != this.isInteractive)
                {
                    this.isInteractive = value;
                    this.FirePropertyChanged("IsInteractive");
                }
            }
        }

        /// <summary>
        /// The text shown in the tootip when mouse is over label.
        /// </summary>
        public string ToolTipText
        {
            get
            {
                return toolTip;
            }
            set
            {
                if (value != this.toolTip)
                {
                    this.toolTip = value;
                    this.FirePropertyChanged("ToolTipText");
                }
            }
        }

        /// <summary>
        /// Whether this node is the root of a subtree that is shown expanded.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return isExpanded;
            }
            set
            {
                if (value != this.isExpanded)
                {
                    this.isExpanded = value;
                    this.FirePropertyChanged("IsExpanded");
                }
            }
        }

        /// <summary>
        /// True if this node has been selected.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return isSelected;
            }
            set
            {
                if (value != this.isSelected)
                {
                    this.isSelected = value;
                    this.FirePropertyChanged("IsSelected");
                }
            }
        }

        /// <summary>
        /// Raises IsSelected without changing the value, so bindings re-apply the current selection
        /// state.
        /// </summary>
        public void ForceSelection()
        {
            this.FirePropertyChanged("IsSelected");
        }

        /// <summary>
        /// True if this item may be removed by the user.
        /// </summary>
        public bool IsRemovable
        {
            get
            {
                return isRemovable;
            }
            set
            {
                if (value != this.isRemovable)
                {
                    this.isRemovable = value;
                    this.FirePropertyChanged("IsRemovable");
                }
            }
        }

        /// <summary>
        /// How deep in the tree is this node.
        ///
        /// Top-level nodes has depth 0
        /// </summary>
        public int Depth
        {
            // Counts every non-null link in the Parent chain. For example, an item whose parent P
            // has a container C above it, and C's Parent is null, has depth 2.
            get
            {
                int d = 0;
                ITreeViewItemModelContainer p = this.Parent;
                while (p != null)
                {
                    d++;
                    p = p.Parent;
                }

                return d;
            }
        }

        /// <summary>
        /// Sorting key -- item with key {1,2,5} is placed before {1,3} but after {0,2,5}.
        /// A prefix key like {1,2} is placed before its superkeys like {1,2,5}. A shorter
        /// prefix matters less, e.g., {0,2} comes after {1}.
        /// </summary>
        private int[] key;

        public int[] SortKey
        {
            get
            {
                // Built once on first read from the Position of each ancestor, then cached until
                // SortKey is assigned. Continuing the depth-2 example, with P at Position 1 and
                // the item at Position 2, the key is {1,2}.
                if (this.key == null)
                {
                    int depth = this.Depth;
                    this.key = new int[depth];

                    ITreeViewItemModelContainer p = this;

                    // Fills the array from the end, because the walk starts at this item and
                    // climbs toward the root. The item's own Position lands in the last slot.
                    for (int i = depth - 1; i >= 0; i--)
                    {
                        this.key[i] = p.Position;
                        p = p.Parent;
                    }
                }
                return key;
            }
            set { this.key = value; }
        }

        /// <summary>
        /// Copies all five label fields at once; each setter raises its own change event.
        /// </summary>
        public void UpdateLabel(NTreeLabel nTreeLabel)
        {
            this.MainLabel = nTreeLabel.MainText;
            this.IdentifierLabel = nTreeLabel.IdentifierText;
            this.IsLabelEnabled = nTreeLabel.Enabled;
            this.IsInteractive = nTreeLabel.IsInteractive;
            this.AdditionalLabel = nTreeLabel.AdditionalText;
        }

        public void UpdateIcon(NIcon nIcon)
        {
            this.Icon = WidgetUtil.GetImageSource(nIcon);
        }

        /// <summary>
        /// Children is created before anything else so that AddChildren and the navigation methods
        /// can use it right away. No handlers can be attached yet, so the setter events here reach
        /// no one.
        /// </summary>
        public TreeViewItemModel(ITreeViewItemModelContainer parent, NTreeItem treeItem)
        {
            this.Parent = parent;
            Children = new System.Collections.ObjectModel.ObservableCollection<TreeViewItemModel>();
            Tag = treeItem.Tag;
            DataTag = treeItem.DataTag;
            IsExpanded = treeItem.Expanded;
            IsRemovable = treeItem.Removable;
            this.ToolTipText = treeItem.ToolTip;

            UpdateLabel(treeItem.Label);
            UpdateIcon(treeItem.Icon);
        }

        /// <summary>
        /// Create the dummy "Loading..." item.
        /// </summary>
        private TreeViewItemModel()
        {
            // The dummy has no NTreeItem, so only Tag and IsDummy are set.
            this.Tag = "DUMMY";
            this.IsDummy = true;
        }

        public System.Collections.ObjectModel.ObservableCollection<TreeViewItemModel> Children { get; protected set; }

        /// <summary>
        /// Replaces the whole child list from treeItem. An unloaded item gets only the shared
        /// dummy; otherwise each child model is built and filled depth-first.
        /// </summary>
        public void AddChildren(NTreeItem treeItem)
        {
            Children.Clear();
            if (treeItem.Unloaded)
            {
                Children.Add(DUMMY_CHILD);
            }
            else
            {
                foreach (NTreeItem child in treeItem.Children)
                {
                    TreeViewItemModel childModel = new TreeViewItemModel(this, child);
                    // Position is taken from the count before the add, giving 0, 1, 2 in order of
                    // appearance.
                    childModel.Position = this.Children.Count;
                    Children.Add(childModel);
                    childModel.AddChildren(child);
                }
            }
        }

        /// <summary>
        /// The child is placed by add method
        /// </summary>
        public void AddChild(NAddedTreeItem nAddedItem)
        {
            // A lone dummy means the children were never loaded. It is removed so the real child
            // does not sit beside the "Loading..." entry.
            if (Children.Count == 1 && Children[0] == DUMMY_CHILD)
            {
                Children.Clear();
            }

            TreeViewItemModel childModel = new TreeViewItemModel(this, nAddedItem);

            childModel.Position = nAddedItem.Position;
            // Insert shifts the later siblings. With children at positions 0 to 3 and an insert at
            // 1, the old items at 1, 2 and 3 move to 2, 3 and 4.
            Children.Insert(nAddedItem.Position, childModel);
            // Renumbers only the shifted tail, starting just after the inserted child, which
            // already has its Position.
            for (int i = nAddedItem.Position + 1; i < this.Children.Count; i++)
            {
                Children[i].Position = i;
            }

            childModel.AddChildren(nAddedItem);
        }

        /// <summary>
        /// After RemoveAt, every later sibling moves up one index, so renumbering starts at the
        /// removed index. For example, removing 1 of 0 to 3 gives the old 2 and 3 the Positions 1
        /// and 2.
        /// </summary>
        public void RemoveChild(NRemovedTreeItem nRemovedItem)
        {
            Children.RemoveAt(nRemovedItem.Position);
            for (int i = nRemovedItem.Position; i < this.Children.Count; i++)
            {
                Children[i].Position = i;
            }
        }

        public void MoveChild(NMovedTreeItem nMovedItem)
        {
            Children.Move(nMovedItem.OldPosition, nMovedItem.NewPosition);
            int lower;
            int upper;

            // Only the items between the two indexes change place, so only that inclusive range is
            // renumbered. Moving 1 to 3 renumbers indexes 1, 2 and 3, and moving 3 to 1 covers the
            // same range.
            if (nMovedItem.OldPosition < nMovedItem.NewPosition)
            {
                lower = nMovedItem.OldPosition;
                upper = nMovedItem.NewPosition;
            }
            else
            {
                lower = nMovedItem.NewPosition;
                upper = nMovedItem.OldPosition;
            }

            for (int i = lower; i <= upper; i++)
            {
                Children[i].Position = i;
            }
        }

        /// <summary>
        /// Puts the node back into the not-loaded state, showing only the "Loading..." placeholder.
        /// </summary>
        public void ReplaceChildrenWithDummy()
        {
            Children.Clear();
            Children.Add(DUMMY_CHILD);
        }

        /// <summary>
        /// Linear scan that returns the first direct child whose Tag equals the argument, or null
        /// if none does. Grandchildren are not searched.
        /// </summary>
        public TreeViewItemModel GetChild(string tag)
        {
            foreach (TreeViewItemModel child in Children)
            {
                if (child.Tag.Equals(tag))
                {
                    return child;
                }
            }

            return null;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        private void FirePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        public override string ToString()
        {
            return Tag;
        }

        /// <summary>
        /// Follows the last child down through expanded nodes. The result is the bottom-most row
        /// shown under item, or item itself if it is collapsed or has no children.
        /// </summary>
        public static TreeViewItemModel FindDeepestVisibleChild(TreeViewItemModel item)
        {
            if (!item.IsExpanded || item.Children.Count == 0)
                return item;

            TreeViewItemModel child = item.Children.Last();
            if (child == null)
                return item;

            return TreeViewItemModel.FindDeepestVisibleChild(child);
        }

        /// <summary>
        /// Climbs the Parent chain until it reaches a MultiTreeViewModel. It also stops early at an
        /// item whose parent is not a TreeViewItemModel and holds at most one child; in that case
        /// the item itself is treated as the root.
        /// </summary>
        public static ITreeViewItemModelContainer FindRoot(ITreeViewItemModelContainer item)
        {
            while (item != null && !(item is MultiTreeViewModel))
            {
                if (item.Parent is TreeViewItemModel == false && item.Parent.Children.Count <= 1)
                    break;
                item = item.Parent;
            }
            return item;
        }

        /// <summary>
        /// Finds the next item which matches the pattern according to complex rules.
        /// </summary>
        /// <param name="pattern">Any text pattern.</param>
        /// <returns>
        /// The next item which matches the pattern. Returns null if no item was found.
        /// </returns>
        public TreeViewItemModel FindNextItemMatchingPattern(string pattern)
        {
            // Searches in display order from this item, wrapping around through FindNextItem, and
            // matches when a label starts with the pattern, ignoring case.
            TreeViewItemModel root = this;
            pattern = pattern.ToLower();
            string label = root.mainLabel;
            // The current item counts as a match only for patterns longer than one character.
            // Typing "al" on "Alpha" stays there, while typing "a" moves on to the next label
            // starting with "a".
            bool found = (pattern.Length > 1 && label.ToLower().StartsWith(pattern));

            while (!found)
            {
                root = FindNextItem(root, true);
                if (root == null)
                {
                    found = true; // break
                }
                else
                {
                    label = root.mainLabel;
                    // A node without a label (the dummy, for example) stops the search and returns
                    // the starting item.
                    if (label == null) return this;
                    // The match test runs before the check for a full circle. A single-letter
                    // search whose only match is the starting item therefore wraps around and
                    // returns that item.
                    if (label.Length >= pattern.Length && label.ToLower().StartsWith(pattern))
                    {
                        found = true; // break;
                    }
                    else if (root == this)
                    {
                        root = null;
                        found = true; //break
                    }
                }
            }
            return root;
        }

        /// <summary>
        /// Finds the next item after the specified.
        /// </summary>
        /// <param name="item">Item before the next one.</param>
        /// <param name="wrap">Should the search wrap around?</param>
        public static TreeViewItemModel FindNextItem(TreeViewItemModel item, bool wrap)
        {
            TreeViewItemModel valueToReturn = null;

            // 1
            if (item.IsExpanded && item.Children.Count > 0)
            {
                // Pre-order step: an expanded node with children moves to its first child.
                valueToReturn = item.Children[0];
            }
            else
            {
                // A node without a parent has no siblings to move to, so the result is null even
                // when wrap is set.
                ITreeViewItemModelContainer p = item.Parent;

                if (p != null)
                {
                    // 2
                    int i = item.Position;
                    // Uses Position as the index into the parent's Children, which relies on the
                    // renumbering done by AddChild, RemoveChild and MoveChild.
                    if (i < p.Children.Count - 1)
                    {
                        valueToReturn = p.Children[i + 1];
                    }
                    else
                        // 3
                        valueToReturn = FindNextSiblingOfParent(item);

                    // On wrap, the search restarts at FindRoot's result: the root item itself, or
                    // the first child of a container root.
                    if (wrap && valueToReturn == null)
                    {
                        ITreeViewItemModelContainer root = FindRoot(item);
                        if (root is TreeViewItemModel)
                        {
                            valueToReturn = (TreeViewItemModel)root;
                        }
                        else
                        {
                            valueToReturn = root.Children[0];
                        }
                    }
                }
            }
            return valueToReturn;
        }

        /// <summary>
        /// Climbs from item toward the root and returns the next sibling of the first ancestor that
        /// has one. It returns null once the parent is not a TreeViewItemModel or the grandparent
        /// is null.
        /// </summary>
        private static TreeViewItemModel FindNextSiblingOfParent(TreeViewItemModel item)
        {
            TreeViewItemModel p = item.Parent as TreeViewItemModel;
            if (p == null)
                return null;

            ITreeViewItemModelContainer gp = p.Parent;
            if (gp == null)
                return null;

            // Indexes the grandparent's children by the parent's Position; if the parent is the
            // last child there, the climb goes one level higher.
            int pi = p.Position;
            if (pi < gp.Children.Count() - 1)
                return gp.Children[pi + 1];
            else
                return FindNextSiblingOfParent(p);
        }
    }
}
