using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using IxteTia.Bridge;
using IxteTia.Controls;
using IxteTia.ControlsImpl;
using IxteTia.FormEditor;

namespace IxteTia.XFiles
{
    /// <summary>
    /// A dialog or view of the desktop, by its tag, as the steps of an X file see it: its widgets
    /// are found by their widget tags (or path tags) in its window or view, set as a user would
    /// set them, so that the controls send their own commands, and read by XDialogUtil. Lookups
    /// run on the GUI thread (inside X.Player.Execute); the steps go there themselves.
    /// </summary>
    public class XDialog
    {
        private readonly string tag;

        internal XDialog(X x, string tag)
        {
            X = x;
            this.tag = tag;
        }

        /// <summary>
        /// The dialog last opened by a step.
        /// </summary>
        internal static XDialog Current { get; set; }

        public X X { get; private set; }

        public string GetTag()
        {
            return tag;
        }

        /// <summary>
        /// Called when a view of the desktop becomes active. While an X file plays, the dialog it
        /// works in is brought back on top, so it stays the window that gets the steps.
        /// </summary>
        public static void ViewActivated(string viewTag)
        {
            XDialog current = Current;
            if (!XPlayer.XModality || current == null || current.tag == viewTag)
            {
                return;
            }
            DialogViewWindow window;
            if (current.X.MainWindow.DialogViewManager.Windows.TryGetValue(current.tag, out window) && window.IsVisible)
            {
                window.Activate();
            }
        }

        /// <summary>
        /// Where the dialog's widgets are: its dialog window (by view tag, or by view container for
        /// a non-modal one), else the desktop's view of that container, else the desktop's view
        /// panels in which widgets carry the tag as their view tag.
        /// </summary>
        internal List<FrameworkElement> GetRoots()
        {
            BridgeDialogViewManager dialogs = X.MainWindow.DialogViewManager;
            DialogViewWindow window;
            string viewTag;
            if (dialogs.Windows.TryGetValue(tag, out window)
                || (dialogs.NonModalWindows.TryGetValue(tag, out viewTag) && dialogs.Windows.TryGetValue(viewTag, out window)))
            {
                return new List<FrameworkElement> { window };
            }
            DesktopView view = X.MainWindow.MainView.GetView(tag) as DesktopView;
            if (view != null && view.Content != null)
            {
                return new List<FrameworkElement> { view.Content };
            }
            List<FrameworkElement> roots = new List<FrameworkElement>();
            foreach (FrameworkElement panel in X.MainWindow.MainView.GetViewPanels())
            {
                if (FindLogical(panel, e => e.Tag is WidgetPath && ((WidgetPath)e.Tag).ViewTag == tag) != null)
                {
                    roots.Add(panel);
                }
            }
            return roots;
        }

        public bool HasControl(string widgetTag)
        {
            bool found = false;
            X.Player.Execute(() =>
            {
                found = Find(widgetTag) != null;
            });
            return found;
        }

        private FrameworkElement Find(string widgetTag)
        {
            foreach (FrameworkElement root in GetRoots())
            {
                FrameworkElement element = FindLogical(root, e => IsWidget(e, widgetTag)) ?? WidgetUtil.FindLogicalNode(root, widgetTag);
                if (element != null)
                {
                    return element;
                }
            }
            return null;
        }

        private static bool IsWidget(FrameworkElement element, string widgetTag)
        {
            WidgetPath path = element.Tag as WidgetPath;
            if (path != null)
            {
                return path.WidgetTag == widgetTag || path.PathTag == widgetTag;
            }
            return widgetTag.Equals(element.Tag as string);
        }

        private static FrameworkElement FindLogical(DependencyObject element, Func<FrameworkElement, bool> match)
        {
            FrameworkElement fe = element as FrameworkElement;
            if (fe != null && match(fe))
            {
                return fe;
            }
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                DependencyObject d = child as DependencyObject;
                FrameworkElement found = d != null ? FindLogical(d, match) : null;
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public FrameworkElement GetFrameworkElement(string widgetTag)
        {
            FrameworkElement element = Find(widgetTag);
            if (element == null)
            {
                throw new ArgumentException("Failed to find widget with tag '" + widgetTag + "' in dialog '" + tag + "'.");
            }
            return element;
        }

        public Control GetControl(string widgetTag)
        {
            return (Control)GetFrameworkElement(widgetTag);
        }

        public StackPanel GetStackPanel(string widgetTag)
        {
            return (StackPanel)GetFrameworkElement(widgetTag);
        }

        /// <summary>
        /// The label's text block: the element itself, or the first text block inside it.
        /// </summary>
        public TextBlock GetLabelTextBlock(string widgetTag)
        {
            FrameworkElement element = GetFrameworkElement(widgetTag);
            return element as TextBlock ?? (TextBlock)FindLogical(element, e => e is TextBlock);
        }

        public EquationLabel GetEquationLabel(string labelTag)
        {
            return (EquationLabel)GetFrameworkElement(labelTag);
        }

        public MultiTreeViewModel GetMultiTreeViewModel(string treeTag)
        {
            return (MultiTreeViewModel)GetFrameworkElement(treeTag).DataContext;
        }

        public TableModel GetTableModel(string tableTag)
        {
            return (TableModel)GetFrameworkElement(tableTag).DataContext;
        }

        /// <summary>
        /// The button of the action in the toolbar's menu, named as the toolbar names its items:
        /// the action's context, then menu tag / action tag (or the action tag alone).
        /// </summary>
        public ToolBarButton GetToolbarButton(string context, string toolbarTag, string menuTag, string actionTag)
        {
            FrameworkElement toolbar = GetFrameworkElement(toolbarTag);
            ToolBarButton button = (WidgetUtil.FindLogicalNode(toolbar, context + menuTag + "/" + actionTag) ?? WidgetUtil.FindLogicalNode(toolbar, context + actionTag)) as ToolBarButton;
            if (button == null)
            {
                throw new ArgumentException("Failed to find toolbar button '" + actionTag + "' in toolbar '" + toolbarTag + "' of dialog '" + tag + "'.");
            }
            return button;
        }

        /// <summary>
        /// The form editor shown in the dialog (the data of its editing surface).
        /// </summary>
        public FormEditorManager GetFormEditorManager()
        {
            foreach (FrameworkElement root in GetRoots())
            {
                FrameworkElement element = FindLogical(root, e => e.DataContext is FormEditorManager);
                if (element != null)
                {
                    return (FormEditorManager)element.DataContext;
                }
            }
            throw new ArgumentException("Failed to find a form editor in dialog '" + tag + "'.");
        }

        public void clickPushButton(string buttonTag)
        {
            X.Player.Execute(() =>
            {
                ((ButtonBase)GetControl(buttonTag)).RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
            });
        }

        public void setCheck(string checkTag, bool selected)
        {
            X.Player.Execute(() =>
            {
                ((CheckBox)GetControl(checkTag)).IsChecked = selected;
            });
        }

        public void setCheckBorderPanel(string panelTag, bool selected)
        {
            X.Player.Execute(() =>
            {
                ((CheckBorderPanel)GetControl(panelTag)).IsCheckBoxChecked = selected;
            });
        }

        public void setToggleButton(string buttonTag, bool selected)
        {
            X.Player.Execute(() =>
            {
                ((ToggleButton)GetControl(buttonTag)).IsChecked = selected;
            });
        }

        /// <summary>
        /// Selects the radio button of the option value.
        /// </summary>
        public void setRadio(string value)
        {
            X.Player.Execute(() =>
            {
                ((RadioButton)GetControl(value)).IsChecked = true;
            });
        }

        /// <summary>
        /// Selects the combo box item with the tag.
        /// </summary>
        public void setCombo(string comboTag, string itemTag)
        {
            X.Player.Execute(() =>
            {
                ComboBox comboBox = (ComboBox)GetControl(comboTag);
                ItemModel item = ((ObservableCollection<ItemModel>)comboBox.ItemsSource).FirstOrDefault(i => i.Tag == itemTag);
                if (item == null)
                {
                    throw new ArgumentException("No item '" + itemTag + "' in combo box '" + comboTag + "' of dialog '" + tag + "'.");
                }
                comboBox.SelectedItem = item;
            });
        }

        /// <summary>
        /// Types the text into the text field; leaving the field then hands it to the server.
        /// </summary>
        public void setText(string fieldTag, string text)
        {
            X.Player.Execute(() =>
            {
                Control control = GetControl(fieldTag);
                NonGrowingTextBox nonGrowing = control as NonGrowingTextBox;
                TextBox textBox = nonGrowing != null ? nonGrowing.TextField : control as TextBox;
                if (textBox != null)
                {
                    textBox.Text = text;
                    WidgetUtil.TriggerFocusLost(textBox, false);
                }
                else
                {
                    PasswordBox passwordBox = (PasswordBox)control;
                    passwordBox.Password = text;
                    WidgetUtil.TriggerFocusLost(passwordBox, false);
                }
            });
        }

        /// <summary>
        /// Shows the tab of a tabbed pane in any of its three forms (list box, tab widget, tab
        /// pane), as XDialogUtil.getSelectedTab reads them.
        /// </summary>
        public void showTab(string widgetTag, string tabTag)
        {
            X.Player.Execute(() =>
            {
                if (Find(widgetTag + "internal_list_box") != null)
                {
                    ListBox listBox = (ListBox)GetControl(widgetTag + "internal_list_box");
                    listBox.SelectedItem = ((IEnumerable<ItemModel>)listBox.ItemsSource).First(i => i.Tag == tabTag);
                    return;
                }
                TabPane tabPane = (TabPane)(Find(widgetTag + "_internal_tab_widget") ?? GetFrameworkElement(widgetTag));
                tabPane.SelectedItem = tabPane.Items.OfType<TabItem>().First(t => ((WidgetPath)t.Tag).WidgetTag == tabTag);
            });
        }

        public void sectionAction(string sectionTag, string actionTag)
        {
            X.RunAction(actionTag, tag, null, sectionTag, null);
        }

        public void widgetAction(string widgetTag, string actionTag)
        {
            X.RunAction(actionTag, tag, null, widgetTag, null);
        }

        public void sectionMenuRefresh(string sectionTag, string menuTag)
        {
            X.RunAndWait(new XRefreshSectionMenuCommand(X.MainWindow, tag, sectionTag, menuTag));
        }

        public void widgetMenuRefresh(string widgetTag, string menuTag)
        {
            X.RunAndWait(new XRefreshWidgetMenuCommand(X.MainWindow, tag, widgetTag, menuTag));
        }

        /// <summary>
        /// Sends the editor's code with the text inserted at the position.
        /// </summary>
        public void insertTextInCodeArea(string areaTag, string text, int position)
        {
            string code = null;
            X.Player.Execute(() =>
            {
                code = ((ICodeArea)GetControl(areaTag)).TestGetContent();
            });
            setCodeArea(areaTag, code.Insert(position, text));
        }

        /// <summary>
        /// Sends the code as the method editor's new source code.
        /// </summary>
        public void setCodeArea(string areaTag, string code)
        {
            X.RunAndWait(new MethodEditorCommand(X.MainWindow, tag, code: code));
        }

        /// <summary>
        /// Saves the dialog as a documentation figure.
        /// </summary>
        public void docImage(string filename)
        {
            X.Player.Execute(() =>
            {
                X.SaveImage(GetRoots().First(), X.XInfo.getDocFigFilePath(filename));
            });
        }

        public void formEditorMoveWidget(string entityPath, int left, int top)
        {
            X.Player.Execute(() => GetFormEditorManager().MoveWidget(entityPath, left, top));
        }

        public void formEditorMoveToCell(string entityPath, int row, int column)
        {
            X.Player.Execute(() => GetFormEditorManager().MoveToCell(entityPath, row, column));
        }

        public void formEditorResizeHeight(int delta)
        {
            X.Player.Execute(() => GetFormEditorManager().ResizeHeight(delta));
        }

        public void formEditorResizeWidth(int delta)
        {
            X.Player.Execute(() => GetFormEditorManager().ResizeWidth(delta));
        }

        public void formEditorGridTableHeight(int height)
        {
            X.Player.Execute(() => GetFormEditorManager().SetGridTableHeight(height));
        }

        public void formEditorGridTableWidth(int width)
        {
            X.Player.Execute(() => GetFormEditorManager().SetGridTableWidth(width));
        }

        public void formEditorSelectWidget(string entityPath, bool select, bool clearOthers)
        {
            X.Player.Execute(() => GetFormEditorManager().SelectWidget(entityPath, select, clearOthers));
        }

        public void formEditorSelectWidgets(string[] entityPaths)
        {
            X.Player.Execute(() => GetFormEditorManager().SelectWidgets(entityPaths));
        }

        public void formEditorWidgetHeight(string entityPath, int height)
        {
            X.Player.Execute(() => GetFormEditorManager().SetWidgetHeight(entityPath, height));
        }

        public void formEditorWidgetWidth(string entityPath, int width)
        {
            X.Player.Execute(() => GetFormEditorManager().SetWidgetWidth(entityPath, width));
        }
    }
}
