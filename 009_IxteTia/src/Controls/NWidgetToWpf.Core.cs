using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using MineLia;
using Rennetor.NData;
using IxteTia.Bridge;
using IxteTia.Controls.DragDrop;
using IxteTia.FormEditor;

namespace IxteTia.Controls
{
    /// <summary>
    /// Builds the WPF controls of the server's widgets into a panel of one view (or dialog),
    /// wires their events to the commands that tell the server of the user's actions, and lays
    /// them out as the widgets' layout says. The other pieces of the class hold the single widget
    /// kinds (text fields and areas, toolbars, headers) and the appearance and placing shared by
    /// all.
    /// </summary>
    public partial class NWidgetToWpf
    {
        /// <summary>
        /// Shows the grid lines of the layout grids built (a developer's aid).
        /// </summary>
        public static bool ShowGridLines { get; set; }

        protected readonly MainWindow mainWindow;

        /// <summary>
        /// The view (widget tree) the controls belong to; their commands name it.
        /// </summary>
        public readonly string viewTag;

        /// <summary>
        /// Built into a dialog: text fields keep the width they are first laid out with.
        /// </summary>
        protected readonly bool forDialogBox;

        /// <summary>
        /// The container of the view (the desktop view's ID), by which a form editor names its view.
        /// </summary>
        private readonly string viewContainer;

        /// <summary>
        /// The desktop view the controls go into (its canvas cache keeps their graphics canvases),
        /// or null.
        /// </summary>
        private readonly IDesktopView desktopView;

        private DragDropHandler dragDropHandler;

        /// <param name="mainWindow">the desktop the controls send their commands to</param>
        /// <param name="desktopView">the view the controls go into, or null</param>
        /// <param name="viewContainer">the container of the view</param>
        /// <param name="viewTag">the view's tag</param>
        /// <param name="forDialogBox">built into a dialog</param>
        public NWidgetToWpf(MainWindow mainWindow, IDesktopView desktopView, string viewContainer, string viewTag, bool forDialogBox)
        {
            this.mainWindow = mainWindow;
            this.viewTag = viewTag;
            this.viewContainer = viewContainer;
            this.desktopView = desktopView;
            this.forDialogBox = forDialogBox;
            AddListeners = true;
        }

        /// <summary>
        /// Whether the controls built send the user's actions to the server (not so for a preview).
        /// </summary>
        public bool AddListeners { get; set; }

        public MainWindow GetMainWindow()
        {
            return mainWindow;
        }

        private DragDropHandler GetDragDropHandler()
        {
            if (dragDropHandler == null)
            {
                dragDropHandler = new DragDropHandler(mainWindow);
            }
            return dragDropHandler;
        }

        /// <summary>
        /// Builds the widget into the panel, by its kind (a container with the widgets sent with
        /// it); null for a kind this builder has no control for. The widget goes under its parent
        /// when the panel holds it (the server adds the widgets of a view one by one, each naming
        /// its place by its path tag), else into the panel itself.
        /// </summary>
        public FrameworkElement AddWidget(Panel panel, NWidget widget)
        {
            panel = FindParentPanel(panel, widget);
            Grid grid = panel as Grid;
            if (grid != null && widget.LayoutInfo != null)
            {
                EnsureGridCells(grid, widget.LayoutInfo);
            }
            if (widget is NFormView)
            {
                return AddFormView(panel, (NFormView)widget);
            }
            if (widget is NTextField)
            {
                return AddTextField(panel, widget);
            }
            if (widget is NTextArea)
            {
                return AddTextArea(panel, widget);
            }
            if (widget is NStyledTextArea)
            {
                return AddStyledTextArea(panel, widget);
            }
            if (widget is NToolBar)
            {
                return AddToolBar(panel, widget);
            }
            if (widget is NTree)
            {
                return AddTree(panel, (NTree)widget, false);
            }
            if (widget is NBreadcrumbHeader)
            {
                return AddBreadcrumbHeader(panel, (NBreadcrumbHeader)widget, viewTag);
            }
            if (widget is NForm)
            {
                return AddForm(panel, (NForm)widget);
            }
            if (widget is NSection)
            {
                return AddSection(panel, (NSection)widget);
            }
            if (widget is NAbstractContainer)
            {
                return AddPanel(panel, (NAbstractContainer)widget);
            }
            FrameworkElement control = AddControl(panel, widget);
            if (control != null)
            {
                return control;
            }
            Rennetor.Logging.Logger.Log("No control for widget " + widget.PathTag + " (" + widget.GetType().Name + ")");
            return null;
        }

        /// <summary>
        /// The panel under root that the widget belongs in. Path tags nest with "__" (a form's
        /// section "geomsection" holds "form__geom__..."): the longest leading part of the path
        /// that names a control under root gives the parent; a section without a named parent
        /// goes to the form of the view. Root itself when nothing is found.
        /// </summary>
        private static Panel FindParentPanel(Panel root, NWidget widget)
        {
            string path = widget.PathTag;
            int cut = path == null ? -1 : path.LastIndexOf("__", System.StringComparison.Ordinal);
            while (cut > 0)
            {
                path = path.Substring(0, cut);
                Panel parent = GetInnerPanel(WidgetUtil.FindLogicalNode(root, path));
                if (parent == null)
                {
                    // The content of a form's section "x" is named "form__x" while the section is
                    // "xsection".
                    int last = path.LastIndexOf("__", System.StringComparison.Ordinal);
                    if (last > 0)
                    {
                        parent = GetInnerPanel(WidgetUtil.FindLogicalNode(root, path.Substring(last + 2) + "section"));
                    }
                }
                if (parent != null)
                {
                    return parent;
                }
                cut = path.LastIndexOf("__", System.StringComparison.Ordinal);
            }
            if (widget is NSection)
            {
                PreloadedForm form = FindFirst<PreloadedForm>(root);
                if (form != null)
                {
                    return form;
                }
            }
            return root;
        }

        /// <summary>
        /// The panel that holds a container control's widgets (inside its frame, section or
        /// scroll viewer), or null for no container.
        /// </summary>
        private static Panel GetInnerPanel(FrameworkElement control)
        {
            if (control is Section)
            {
                return ((Section)control).SectionGrid;
            }
            object content = null;
            if (control is BorderPanel)
            {
                content = ((BorderPanel)control).PanelContent;
            }
            else if (control is CheckBorderPanel)
            {
                content = ((CheckBorderPanel)control).PanelContent;
            }
            else if (control is UntitledBorderPanel)
            {
                content = ((UntitledBorderPanel)control).PanelBorder.Child;
            }
            else if (control is TabItem)
            {
                content = ((TabItem)control).Content;
            }
            else
            {
                content = control;
            }
            if (content is ScrollViewer)
            {
                content = ((ScrollViewer)content).Content;
            }
            return content as Panel;
        }

        private static T FindFirst<T>(DependencyObject element) where T : DependencyObject
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                DependencyObject d = child as DependencyObject;
                if (d == null)
                {
                    continue;
                }
                if (d is T)
                {
                    return (T)d;
                }
                T found = FindFirst<T>(d);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Gives the grid the rows and columns the widget's place needs (Auto sized); the row and
        /// column of a widget that fills that way take the rest of the space.
        /// </summary>
        private static void EnsureGridCells(Grid grid, NLayoutInfo li)
        {
            int rows = li.Row + System.Math.Max(1, li.RowSpan);
            int columns = li.Column + System.Math.Max(1, li.ColumnSpan);
            while (grid.RowDefinitions.Count < rows)
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            }
            while (grid.ColumnDefinitions.Count < columns)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            }
            NLayoutInfo.SizePolicy policy = li.FillPolicy();
            if (policy == NLayoutInfo.SizePolicy.FILL_BOTH || policy == NLayoutInfo.SizePolicy.FILL_VER)
            {
                grid.RowDefinitions[li.Row].Height = new GridLength(1, GridUnitType.Star);
            }
            if (policy == NLayoutInfo.SizePolicy.FILL_BOTH || policy == NLayoutInfo.SizePolicy.FILL_HOR)
            {
                grid.ColumnDefinitions[li.Column].Width = new GridLength(1, GridUnitType.Star);
            }
        }

        /// <summary>
        /// A container: a grid for its widgets (a stack panel for a card stack, a canvas when its
        /// widgets have fixed places), in a check box's frame, a titled frame or an untitled one
        /// as it asks (not a card pack, stack or single card: the updates take its cards as the
        /// panel's children); a card's WidgetPath carries its card tag. The widgets sent with it are
        /// built into it; the server may add more afterwards. Checking the check box's frame
        /// tells the server.
        /// </summary>
        public FrameworkElement AddPanel(Panel panel, NAbstractContainer container)
        {
            Panel inner;
            if (container is NCardStack)
            {
                inner = new StackPanel();
            }
            else if (container.Children != null && container.Children.Exists(c => c.FixedLayoutInfo != null))
            {
                inner = new FixedPanelCanvas();
            }
            else
            {
                inner = new Grid { ShowGridLines = ShowGridLines };
            }
            FrameworkElement control = inner;
            bool cardHolder = container is NCardPack || container is NCardStack || container is NSingleCard;
            NCheckBorderPanel nCheckBorderPanel = container as NCheckBorderPanel;
            if (nCheckBorderPanel != null)
            {
                CheckBorderPanel checkBorderPanel = new CheckBorderPanel();
                checkBorderPanel.CheckBoxContent = container.Title;
                checkBorderPanel.IsCheckBoxChecked = nCheckBorderPanel.Selected;
                checkBorderPanel.PanelContent = inner;
                RoutedEventHandler changed = (s, e) => SendChange(checkBorderPanel, WidgetChangeCommand.ChangeWidgetType.CHECKBORDERPANEL,
                    checkBorderPanel.IsCheckBoxChecked.ToString());
                checkBorderPanel.BorderCheckBox.Checked += changed;
                checkBorderPanel.BorderCheckBox.Unchecked += changed;
                control = checkBorderPanel;
            }
            else if (container.Title != null && !cardHolder)
            {
                // Underscores doubled, as in a title changed later: no access keys.
                control = new BorderPanel { LabelContent = container.Title.Replace("_", "__"), PanelContent = inner };
            }
            else if (container.Border && !cardHolder)
            {
                UntitledBorderPanel untitledBorderPanel = new UntitledBorderPanel();
                untitledBorderPanel.PanelBorder.Child = inner;
                control = untitledBorderPanel;
            }
            addToGrid(panel, control, container);
            NCard card = container as NCard;
            if (card != null)
            {
                ((WidgetPath)control.Tag).CardTag = card.Tag;
                ((WidgetPath)control.Tag).CardPackToVisible = card.CardPackToVisible;
            }
            AddChildren(inner, container);
            return control;
        }

        /// <summary>
        /// A form: its sections one under another.
        /// </summary>
        public FrameworkElement AddForm(Panel panel, NForm form)
        {
            PreloadedForm formPanel = new PreloadedForm();
            if (form.Sections != null)
            {
                foreach (NSection section in form.Sections)
                {
                    AddSection(formPanel, section);
                }
                if (form.Preload != null)
                {
                    formPanel.Preload(form);
                }
            }
            addToGrid(panel, formPanel, form);
            return formPanel;
        }

        /// <summary>
        /// A form editor: its sketch canvas, scrolled, with the editor's data (the form's margins)
        /// as its DataContext; the form's widgets (sent with it, or added later) go onto the canvas.
        /// </summary>
        public FrameworkElement AddFormView(Panel panel, NFormView formView)
        {
            FormEditorManager manager = new FormEditorManager(mainWindow, viewContainer);
            manager.HorizontalMargin = formView.HorizontalMargin;
            manager.VerticalMargin = formView.VerticalMargin;
            ScrollViewer scrollViewer = new ScrollViewer();
            scrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Auto;
            scrollViewer.DataContext = manager;
            scrollViewer.Content = new FormEditorView(mainWindow, manager);
            addToGrid(panel, scrollViewer, formView);
            AddChildren((Panel)scrollViewer.Content, formView);
            return scrollViewer;
        }

        /// <summary>
        /// A section: an expander over a grid for the section's widgets; opening or closing it
        /// by hand tells the server.
        /// </summary>
        public FrameworkElement AddSection(Panel panel, NSection nSection)
        {
            Section section = new Section();
            section.SectionGrid.ShowGridLines = ShowGridLines;
            section.SectionExpander.IsExpanded = nSection.Expanded;
            if (AddListeners)
            {
                RoutedEventHandler changed = (s, e) =>
                {
                    if (e.OriginalSource != section.SectionExpander)
                    {
                        return;
                    }
                    WidgetPath widgetPath = section.Tag as WidgetPath;
                    if (widgetPath != null && !widgetPath.IsMute && !section.IsPreloading)
                    {
                        mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, widgetPath.PathTag, widgetPath.ViewTag,
                            WidgetChangeCommand.ChangeWidgetType.SECTION, section.SectionExpander.IsExpanded.ToString()));
                    }
                };
                section.SectionExpander.Expanded += changed;
                section.SectionExpander.Collapsed += changed;
            }
            addToGrid(panel, section, nSection);
            AddChildren(section.SectionGrid, nSection);
            return section;
        }

        /// <summary>
        /// Adds a tab to the tab pane: its header (its title comes as a change) and a grid as its
        /// page for the tab's widgets (those sent with it built into it).
        /// </summary>
        public void AddTabToTabbedPane(TabPane tabPane, NWidget tab)
        {
            TabItem tabItem = new TabItem();
            tabItem.Header = new TextBlock();
            tabItem.Name = WidgetUtil.GetWidgetName(tab.PathTag);
            tabItem.Tag = new WidgetPath(viewTag, tab.Tag, tab.PathTag);
            Grid page = new Grid();
            page.ShowGridLines = ShowGridLines;
            tabItem.Content = page;
            tabItem.IsEnabled = tab.IsEnabled;
            tabItem.Visibility = tab.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            tabPane.Items.Add(tabItem);
            AddChildren(page, tab as NAbstractContainer);
        }

        /// <summary>
        /// A multi-tree view of the tree. An expression tree (of the completion popup) takes no
        /// drags and drops.
        /// </summary>
        public FrameworkElement AddTree(Panel panel, NTree tree, bool expressionTree)
        {
            bool single = "SINGLE".Equals(tree.SelectionMode, System.StringComparison.OrdinalIgnoreCase);
            MultiTreeViewModel model = new MultiTreeViewModel(AddListeners && !expressionTree ? mainWindow : null, tree, viewTag, single);
            MultiTreeView treeView = new MultiTreeView(GetDragDropHandler());
            treeView.AllowDragDrop = AddListeners && !expressionTree;
            treeView.ItemTemplate = CreateTreeItemTemplate();
            treeView.DataContext = model;
            treeView.ItemsSource = model.Children;
            addToGrid(panel, treeView, tree);
            return treeView;
        }

        /// <summary>
        /// A tree item: its icon, main label, identifier in parentheses and additional text.
        /// </summary>
        private static HierarchicalDataTemplate CreateTreeItemTemplate()
        {
            HierarchicalDataTemplate template = new HierarchicalDataTemplate(typeof(TreeViewItemModel));
            template.ItemsSource = new Binding("Children");
            FrameworkElementFactory row = new FrameworkElementFactory(typeof(StackPanel));
            row.SetValue(StackPanel.OrientationProperty, Orientation.Horizontal);
            row.SetBinding(FrameworkElement.ToolTipProperty, new Binding("ToolTipText"));
            row.SetBinding(UIElement.IsEnabledProperty, new Binding("IsLabelEnabled"));
            FrameworkElementFactory icon = new FrameworkElementFactory(typeof(Image));
            icon.SetBinding(Image.SourceProperty, new Binding("Icon"));
            icon.SetValue(FrameworkElement.MarginProperty, new Thickness(0, 0, 3, 0));
            icon.SetValue(Image.StretchProperty, Stretch.None);
            row.AppendChild(icon);
            FrameworkElementFactory label = new FrameworkElementFactory(typeof(TextBlock));
            label.SetBinding(TextBlock.TextProperty, new Binding("MainLabel"));
            row.AppendChild(label);
            FrameworkElementFactory identifier = new FrameworkElementFactory(typeof(TextBlock));
            identifier.SetBinding(TextBlock.TextProperty, new Binding("IdentifierLabel") { StringFormat = " ({0})" });
            row.AppendChild(identifier);
            FrameworkElementFactory additional = new FrameworkElementFactory(typeof(TextBlock));
            additional.SetBinding(TextBlock.TextProperty, new Binding("AdditionalLabel") { StringFormat = " {0}" });
            additional.SetValue(TextBlock.ForegroundProperty, SystemColors.GrayTextBrush);
            row.AppendChild(additional);
            template.VisualTree = row;
            return template;
        }

        /// <summary>
        /// Fills the toolbar with buttons for the menu's actions (and menus), separators between
        /// groups.
        /// </summary>
        public void FillToolbar(SimpleToolBar toolBar, NMenu nMenu)
        {
            toolBar.ToolBarPanel.Children.Clear();
            FillToolbarItems(toolBar, nMenu, nMenu);
        }

        private void FillToolbarItems(SimpleToolBar toolBar, NMenuItemContainer container, NMenu nMenu)
        {
            if (container.Items == null)
            {
                return;
            }
            foreach (NMenuItem item in container.Items)
            {
                if (item is NMenuSeparator)
                {
                    Separator separator = new Separator();
                    if (toolBar.Orientation == Orientation.Horizontal)
                    {
                        separator.LayoutTransform = new RotateTransform(90);
                    }
                    toolBar.Add(separator);
                }
                else if (item is NMenuSection)
                {
                    FillToolbarItems(toolBar, (NMenuSection)item, nMenu);
                }
                else if (item is NMenuWithAction && ((NMenuWithAction)item).Action != null)
                {
                    ToolBarButton button = new ToolBarButton();
                    setAction(button, nMenu.Tag, ((NMenuWithAction)item).Action, item, nMenu);
                    toolBar.Add(button);
                }
                else if (item is NAction)
                {
                    ToolBarButton button = new ToolBarButton();
                    setAction(button, nMenu.Tag, (NAction)item, item, nMenu);
                    toolBar.Add(button);
                }
                else if (item is NMenu)
                {
                    NMenu submenu = (NMenu)item;
                    ToolBarButton button = new ToolBarButton();
                    button.ButtonType = ToolBarButton.Type.Menu;
                    button.Name = WidgetUtil.GetWidgetName(submenu.FullName);
                    button.Tag = new WidgetPath(viewTag, submenu.Tag, submenu.Tag);
                    button.Icon = WidgetUtil.GetSmallImageSource(submenu.Icon);
                    button.Text = submenu.Icon == null ? submenu.Text : null;
                    button.HiddenText = submenu.Text;
                    button.ToolTip = submenu.Text;
                    button.IsEnabled = submenu.IsEnabled;
                    button.Visibility = submenu.IsVisible ? Visibility.Visible : Visibility.Collapsed;
                    button.OpenMenu += (s, e) =>
                    {
                        ContextMenu menu = new ContextMenu();
                        WidgetUtil.GetContextMenu(mainWindow, menu, submenu, viewTag);
                        menu.PlacementTarget = button;
                        menu.Placement = PlacementMode.Bottom;
                        button.ContextMenu = menu;
                    };
                    toolBar.Add(button);
                }
            }
        }

        /// <summary>
        /// Makes the button run the action: name, text or icon, tooltip, state, and the click that
        /// sends the action (not again while it runs).
        /// </summary>
        public void setAction(ButtonBase button, string menuTag, NAction action, NMenuItem nMenuItem, NMenu nMenu)
        {
            button.Name = WidgetUtil.GetWidgetName(action, nMenu != null ? nMenu.FullName : menuTag, nMenuItem);
            button.Tag = new WidgetPath(viewTag, action.Tag, action.Tag);
            button.IsEnabled = action.IsEnabled;
            button.Visibility = action.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            if (action.Tooltip != null || action.Text != null)
            {
                button.ToolTip = action.Tooltip ?? action.Text;
            }
            ToolBarButton toolBarButton = button as ToolBarButton;
            if (toolBarButton != null)
            {
                toolBarButton.Icon = WidgetUtil.GetSmallImageSource(action.Icon);
                toolBarButton.Text = action.Icon == null ? action.Text : null;
                toolBarButton.HiddenText = action.Text;
                if (action.GetActionType() == NAction.ActionType.Toggle)
                {
                    toolBarButton.ButtonType = ToolBarButton.Type.Toggle;
                    toolBarButton.IsChecked = action.IsSelected == true;
                }
                toolBarButton.ReturnAfterCompletion = action.GetContextType() == NAction.ActionContextType.WIDGET_PATH;
            }
            else if (button is System.Windows.Controls.Ribbon.RibbonButton)
            {
                System.Windows.Controls.Ribbon.RibbonButton ribbonButton = (System.Windows.Controls.Ribbon.RibbonButton)button;
                ribbonButton.Label = action.Text;
                ribbonButton.SmallImageSource = WidgetUtil.GetSmallImageSource(action.Icon);
            }
            if (!AddListeners)
            {
                return;
            }
            string menuContext = nMenu != null ? nMenu.FullName : menuTag;
            button.Click += (s, e) =>
            {
                if (AttachedProperties.GetRunningButtonCommand(button, mainWindow) != null)
                {
                    return;
                }
                FrameworkElement target = toolBarButton != null && toolBarButton.ReturnAddress != null ? toolBarButton.ReturnAddress : null;
                string[] arguments = target != null ? WidgetUtil.GetArguments(mainWindow, action, target) : WidgetUtil.GetArguments(mainWindow, action);
                WidgetUtil.RunAction(mainWindow, action.Tag, action.ViewTag ?? viewTag, action.Context, action.WidgetPathTag, menuContext,
                    action.IsBlocking, arguments, false, false, null, cmd => WidgetUtil.preventDoubleClick(button, cmd, mainWindow));
                if (toolBarButton != null && toolBarButton.ReturnAddress != null)
                {
                    toolBarButton.ReturnAddress.Focus();
                    toolBarButton.ReturnAddress = null;
                }
            };
        }

        /// <summary>
        /// Sets the items of a combo box: one item a value (its description shown, the value
        /// when there is none); selection is by the item's name.
        /// </summary>
        public static void setComboItems(ComboBox comboBox, ObservableCollection<ItemModel> items, IList<string> values, IList<string> descriptions)
        {
            if (items == null)
            {
                items = new ObservableCollection<ItemModel>();
                comboBox.ItemsSource = items;
                comboBox.DisplayMemberPath = "Description";
                comboBox.SelectedValuePath = "Name";
            }
            items.Clear();
            if (values == null)
            {
                return;
            }
            for (int i = 0; i < values.Count; i++)
            {
                string description = descriptions != null && i < descriptions.Count && descriptions[i] != null ? descriptions[i] : values[i];
                items.Add(new ItemModel(WidgetUtil.GetComboItemName(values[i], comboBox), values[i], description));
            }
        }

        /// <summary>
        /// Sets the items of a list box, as setComboItems does for a combo box.
        /// </summary>
        public static void setListItems(ListBox listBox, ObservableCollection<ItemModel> items, IList<string> values, IList<string> descriptions)
        {
            if (items == null)
            {
                items = new ObservableCollection<ItemModel>();
                listBox.ItemsSource = items;
                listBox.DisplayMemberPath = "Description";
                listBox.SelectedValuePath = "Name";
            }
            items.Clear();
            if (values == null)
            {
                return;
            }
            for (int i = 0; i < values.Count; i++)
            {
                string description = descriptions != null && i < descriptions.Count && descriptions[i] != null ? descriptions[i] : values[i];
                items.Add(new ItemModel(WidgetUtil.GetListItemName(values[i], listBox), values[i], description));
            }
        }

        /// <summary>
        /// Appends text columns of the headers to the table's grid (and to its model's columns).
        /// </summary>
        public void AddDisplayTableColumns(IList<string> headers, IList<string> toolTips, Table table, TableDataGrid grid, TableModel model)
        {
            for (int i = 0; i < headers.Count; i++)
            {
                int index = grid.Columns.Count;
                TableColumnInfo info = new TableColumnInfo(headers[i], TableModel.ColumnType.TEXT, false);
                if (model.ColumnInfo.Count <= index)
                {
                    model.ColumnInfo.Add(info);
                }
                DataGridTextColumn column = new DataGridTextColumn();
                column.Header = headers[i];
                column.IsReadOnly = true;
                column.Binding = new Binding("Data[" + index + "].Data");
                Style cellStyle = new Style(typeof(TextBlock));
                cellStyle.Setters.Add(new Setter(TextBlock.ForegroundProperty, new Binding("Data[" + index + "].Foreground")));
                cellStyle.Setters.Add(new Setter(FrameworkElement.ToolTipProperty, new Binding("Data[" + index + "].ToolTip")));
                cellStyle.Setters.Add(new Setter(ToolTipBehavior.TableColumnIndexProperty, index));
                column.ElementStyle = cellStyle;
                column.Width = DataGridLength.Auto;
                grid.Columns.Add(column);
            }
        }
    }
}
