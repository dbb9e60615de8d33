using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;
using Rennetor.Command;
using Rennetor.NData;
using IxteTia.Bridge;
using IxteTia.Util;

namespace IxteTia.Controls
{
    /// <summary>
    /// The piece of the builder for buttons, check boxes and radio buttons, combo boxes, lists,
    /// labels, tables, tabbed panes, the frames and cards of containers, colour pickers, progress
    /// bars and sliders, graphics canvases and paint panels. Each control tells the server of the
    /// user's change, not of the server's own (while its WidgetPath is mute).
    /// </summary>
    public partial class NWidgetToWpf
    {
        /// <summary>
        /// The control of one of this piece's widgets, or null for another kind.
        /// </summary>
        private FrameworkElement AddControl(Panel panel, NWidget widget)
        {
            if (widget is NButton)
            {
                return AddButton(panel, (NButton)widget);
            }
            if (widget is NComboBox)
            {
                return AddComboBox(panel, (NComboBox)widget);
            }
            if (widget is NListBox)
            {
                return AddListBox(panel, (NListBox)widget);
            }
            if (widget is NLabel)
            {
                return AddLabel(panel, (NLabel)widget);
            }
            if (widget is NTable)
            {
                return AddTable(panel, (NTable)widget);
            }
            if (widget is NTabbedPane)
            {
                return AddTabbedPane(panel, (NTabbedPane)widget);
            }
            if (widget is NColorPicker)
            {
                return AddColorPicker(panel, (NColorPicker)widget);
            }
            if (widget is NProgressBar)
            {
                return AddProgressBar(panel, (NProgressBar)widget);
            }
            if (widget is NCanvas3D)
            {
                return AddCanvas3D(panel, (NCanvas3D)widget);
            }
            if (widget is NPaintPanel)
            {
                return AddPaintPanel(panel, (NPaintPanel)widget);
            }
            return null;
        }

        private void SendChange(FrameworkElement control, WidgetChangeCommand.ChangeWidgetType type, params string[] value)
        {
            WidgetPath widgetPath = control.Tag as WidgetPath;
            if (AddListeners && widgetPath != null && !widgetPath.IsMute)
            {
                mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, control, widgetPath.PathTag, widgetPath.ViewTag, type,
                    BridgeCommand.CommandType.WIDGETCHANGE, value));
            }
        }

        /// <summary>
        /// Builds the widgets sent with the container into its panel.
        /// </summary>
        private void AddChildren(Panel inner, NAbstractContainer container)
        {
            if (container != null && container.Children != null)
            {
                foreach (NWidget child in container.Children)
                {
                    AddWidget(inner, child);
                }
            }
        }

        /// <summary>
        /// A push button, toggle button, check box or radio button. A small button shows its icon
        /// or else its text; a big one its text, its large icon beside it. A push button reports
        /// its click, the others their new state (a radio button only when it is selected).
        /// </summary>
        public FrameworkElement AddButton(Panel panel, NButton nButton)
        {
            ButtonBase button;
            WidgetChangeCommand.ChangeWidgetType type;
            if (nButton is NRadioButton)
            {
                button = new RadioButton();
                type = WidgetChangeCommand.ChangeWidgetType.RADIO;
            }
            else if (nButton is NCheckBox)
            {
                button = new CheckBox();
                type = WidgetChangeCommand.ChangeWidgetType.CHECKBOX;
            }
            else if (nButton is NToggleButton)
            {
                button = new ToggleButton();
                type = WidgetChangeCommand.ChangeWidgetType.TOGGLEBUTTON;
            }
            else
            {
                button = new PushButton();
                type = WidgetChangeCommand.ChangeWidgetType.PUSHBUTTON;
            }
            if (button is CheckBox || button is RadioButton)
            {
                // A text block, which takes the font's decorations (SetFont).
                button.Content = new TextBlock { Text = nButton.Text };
            }
            else if (nButton.Icon != null && !nButton.BigButton)
            {
                button.Content = WidgetUtil.GetDisablableImage(nButton.Icon, false);
            }
            else
            {
                button.Content = nButton.Text;
                if (nButton.Icon != null)
                {
                    AttachedProperties.SetIcon(button, WidgetUtil.GetLargeImageSource(nButton.Icon));
                }
            }
            ToggleButton toggle = button as ToggleButton;
            if (toggle != null)
            {
                toggle.IsChecked = ((NToggleButton)nButton).Selected;
            }
            addToGrid(panel, button, nButton);
            ((WidgetPath)button.Tag).BigButton = nButton.BigButton;
            if (toggle == null)
            {
                button.Click += (s, e) => SendChange(button, type);
            }
            else
            {
                toggle.Checked += (s, e) => SendChange(button, type, "True");
                if (!(button is RadioButton))
                {
                    toggle.Unchecked += (s, e) => SendChange(button, type, "False");
                }
            }
            return button;
        }

        /// <summary>
        /// A combo box of the values; choosing one reports its value, and leaving an editable box
        /// whose text is no value reports the text.
        /// </summary>
        public FrameworkElement AddComboBox(Panel panel, NComboBox nComboBox)
        {
            ComboBox comboBox = new ComboBox();
            comboBox.IsEditable = nComboBox.IsEditable;
            // The items are named after the box, which addToGrid names.
            addToGrid(panel, comboBox, nComboBox);
            setComboItems(comboBox, null, nComboBox.Values, nComboBox.Descriptions);
            comboBox.SelectedValue = WidgetUtil.GetComboItemName(nComboBox.Value, comboBox);
            if (comboBox.IsEditable && comboBox.SelectedValue == null)
            {
                comboBox.Text = nComboBox.Value;
            }
            comboBox.SelectionChanged += (s, e) =>
            {
                ItemModel item = comboBox.SelectedItem as ItemModel;
                if (e.OriginalSource == comboBox && item != null)
                {
                    SendChange(comboBox, WidgetChangeCommand.ChangeWidgetType.COMBOBOX, item.Tag);
                }
            };
            comboBox.LostFocus += (s, e) =>
            {
                if (comboBox.IsEditable && comboBox.SelectedItem == null && !comboBox.IsKeyboardFocusWithin)
                {
                    SendChange(comboBox, WidgetChangeCommand.ChangeWidgetType.COMBOBOX, comboBox.Text);
                }
            };
            return comboBox;
        }

        /// <summary>
        /// A list of the values, one or more selected; a change of the selection reports the
        /// indices selected.
        /// </summary>
        public FrameworkElement AddListBox(Panel panel, NListBox nListBox)
        {
            MultiListBox listBox = new MultiListBox();
            listBox.SelectionMode = "SINGLE".Equals(nListBox.SelectionMode, StringComparison.OrdinalIgnoreCase) ? SelectionMode.Single : SelectionMode.Extended;
            addToGrid(panel, listBox, nListBox);
            setListItems(listBox, null, nListBox.Values, nListBox.Descriptions);
            if (nListBox.Selection != null && nListBox.Selection.Length > 0)
            {
                if (listBox.SelectionMode == SelectionMode.Extended)
                {
                    listBox.SelectItems(nListBox.Selection.Select(i => listBox.Items[i]).ToList());
                }
                else
                {
                    listBox.SelectedIndex = nListBox.Selection[0];
                }
            }
            listBox.SelectionChanged += (s, e) =>
            {
                WidgetPath widgetPath = (WidgetPath)listBox.Tag;
                if (e.OriginalSource == listBox && AddListeners && !widgetPath.IsMute)
                {
                    int[] selection = listBox.SelectedItems.Cast<object>().Select(i => listBox.Items.IndexOf(i)).OrderBy(i => i).ToArray();
                    mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, widgetPath.PathTag, widgetPath.ViewTag,
                        WidgetChangeCommand.ChangeWidgetType.LISTBOX, selection));
                }
            };
            return listBox;
        }

        /// <summary>
        /// A label: a text block, a label with its icon, a hyperlink, a divider or an equation.
        /// </summary>
        public FrameworkElement AddLabel(Panel panel, NLabel nLabel)
        {
            FrameworkElement label;
            if (nLabel is NHyperlink)
            {
                label = new CsHyperlink(nLabel.Text, ((NHyperlink)nLabel).Url);
            }
            else if (nLabel is NDivider)
            {
                label = new Divider { Text = nLabel.Text };
            }
            else if (nLabel is NEquationLabel)
            {
                EquationLabel equation = new EquationLabel();
                if (nLabel.Foreground != null)
                {
                    equation.Color = GetColor(nLabel.Foreground);
                }
                equation.Equation = nLabel.Text;
                label = equation;
            }
            else if (nLabel.Icon != null)
            {
                label = new Label { Content = WidgetUtil.GetImage(nLabel.Icon.Name) };
            }
            else
            {
                label = new TextBlock { Text = nLabel.Text };
            }
            addToGrid(panel, label, nLabel);
            return label;
        }

        /// <summary>
        /// A table over its model: a column of check boxes for a BOOLEAN column, of images for an
        /// IMAGE one, else of text (CHOICE cells too), editable as the column is; and the rows. A
        /// display table reports its selection and header clicks as display table changes.
        /// </summary>
        public FrameworkElement AddTable(Panel panel, NTable nTable)
        {
            Table table = new Table(mainWindow);
            NDisplayTable display = nTable as NDisplayTable;
            table.IsDisplayTable = display != null;
            table.IsBlocking = display != null && display.IsBlocking;
            TableModel model = new TableModel(null, nTable.Foreground != null ? GetColorBrush(nTable.Foreground) : null);
            table.DataContext = model;
            table.TableGrid.ItemsSource = model.Rows;
            table.TableGrid.SelectionMode = "SINGLE".Equals(nTable.SelectionMode, StringComparison.OrdinalIgnoreCase) ? DataGridSelectionMode.Single : DataGridSelectionMode.Extended;
            for (int i = 0; nTable.Headers != null && i < nTable.Headers.Count; i++)
            {
                TableModel.ColumnType type;
                Enum.TryParse(nTable.ColumnTypes != null && i < nTable.ColumnTypes.Count ? nTable.ColumnTypes[i] : null, true, out type);
                bool editable = nTable.EditableColumns != null && i < nTable.EditableColumns.Length && nTable.EditableColumns[i];
                if (type == TableModel.ColumnType.BOOLEAN || type == TableModel.ColumnType.IMAGE)
                {
                    model.ColumnInfo.Add(new TableColumnInfo(nTable.Headers[i], type, editable));
                    DataGridColumn column;
                    if (type == TableModel.ColumnType.BOOLEAN)
                    {
                        column = new DataGridCheckBoxColumn { Binding = new Binding("Data[" + i + "].Data") };
                    }
                    else
                    {
                        FrameworkElementFactory image = new FrameworkElementFactory(typeof(Image));
                        image.SetBinding(Image.SourceProperty, new Binding("Data[" + i + "].Image"));
                        column = new DataGridTemplateColumn { CellTemplate = new DataTemplate { VisualTree = image } };
                    }
                    column.Header = nTable.Headers[i];
                    table.TableGrid.Columns.Add(column);
                }
                else
                {
                    AddDisplayTableColumns(new List<string> { nTable.Headers[i] }, null, table, table.TableGrid, model);
                    model.ColumnInfo[i].ColumnType = type;
                    model.ColumnInfo[i].IsEditable = editable;
                }
                table.TableGrid.Columns[i].IsReadOnly = !editable;
            }
            model.SetTableContent(nTable.Content);
            addToGrid(panel, table, nTable);
            return table;
        }

        /// <summary>
        /// A tabbed pane with its tabs (each laid out once before it shows, when it preloads);
        /// choosing a tab by hand reports the tab's path tag.
        /// </summary>
        public FrameworkElement AddTabbedPane(Panel panel, NTabbedPane nTabbedPane)
        {
            TabPane tabPane = nTabbedPane.Preload ? new PreloadedTabControl() : new TabPane();
            if (nTabbedPane.Tabs != null)
            {
                foreach (NWidget tab in nTabbedPane.Tabs)
                {
                    AddTabToTabbedPane(tabPane, tab);
                }
            }
            if (tabPane.Items.Count > 0)
            {
                tabPane.SelectedIndex = 0;
            }
            PreloadedTabControl preloaded = tabPane as PreloadedTabControl;
            if (preloaded != null)
            {
                preloaded.Loaded += (s, e) =>
                {
                    if (!preloaded.IsPreloaded)
                    {
                        preloaded.PreloadTabs();
                    }
                };
            }
            tabPane.SelectionChanged += (s, e) =>
            {
                TabItem tab = tabPane.SelectedItem as TabItem;
                if (e.OriginalSource != tabPane || tabPane.SelectingDuringPreload || tab == null)
                {
                    return;
                }
                if (tabPane.ProcessingChangeFromServer)
                {
                    tabPane.ProcessingChangeFromServer = false;
                    return;
                }
                SendChange(tabPane, WidgetChangeCommand.ChangeWidgetType.TABBEDPANE, ((WidgetPath)tab.Tag).PathTag);
            };
            addToGrid(panel, tabPane, nTabbedPane);
            return tabPane;
        }

        /// <summary>
        /// A colour picker; a colour picked is offered in every picker (the latest first) and
        /// reported as "red,green,blue".
        /// </summary>
        public FrameworkElement AddColorPicker(Panel panel, NColorPicker nColorPicker)
        {
            Xceed.Wpf.Toolkit.ColorPicker picker = new Xceed.Wpf.Toolkit.ColorPicker();
            if (nColorPicker.Color != null)
            {
                picker.SelectedColor = GetColor(nColorPicker.Color);
            }
            picker.RecentColors = CustomColorListHolder.INSTANCE.ColorList;
            picker.SelectedColorChanged += (s, e) =>
            {
                WidgetPath widgetPath = picker.Tag as WidgetPath;
                if (widgetPath != null && !widgetPath.IsMute)
                {
                    Color color = picker.SelectedColor;
                    CustomColorListHolder.INSTANCE.AddToColorList(new Xceed.Wpf.Toolkit.ColorItem(color, null));
                    SendChange(picker, WidgetChangeCommand.ChangeWidgetType.COLOR, color.R + "," + color.G + "," + color.B);
                }
            };
            addToGrid(panel, picker, nColorPicker);
            return picker;
        }

        /// <summary>
        /// A progress bar, or a slider in whole steps whose value is its model's; moving the
        /// slider reports the value.
        /// </summary>
        public FrameworkElement AddProgressBar(Panel panel, NProgressBar nProgressBar)
        {
            RangeBase range = nProgressBar is NSlider
                ? (RangeBase)new Slider { IsSnapToTickEnabled = true, TickFrequency = 1, TickPlacement = TickPlacement.BottomRight }
                : new ProgressBar();
            range.Minimum = nProgressBar.Minimum;
            range.Maximum = nProgressBar.Maximum;
            if (range is Slider)
            {
                range.DataContext = new SliderModel(nProgressBar.Value);
                range.SetBinding(RangeBase.ValueProperty, new Binding("Value") { Mode = BindingMode.TwoWay });
                range.ValueChanged += (s, e) => SendChange(range, WidgetChangeCommand.ChangeWidgetType.SLIDER, ((int)e.NewValue).ToString());
            }
            else
            {
                range.Value = nProgressBar.Value;
            }
            addToGrid(panel, range, nProgressBar);
            return range;
        }

        /// <summary>
        /// A graphics canvas of the axis, drawn by the renderer (whose events carry the user's
        /// actions), kept in its view's canvas cache under the widget tree's view tag.
        /// </summary>
        public FrameworkElement AddCanvas3D(Panel panel, NCanvas3D nCanvas3D)
        {
            CsCustom.Canvas3D canvas = new CsCustom.Canvas3D(App.DesktopApplication.RendererEventClientPort);
            if (nCanvas3D.TargetAxis != null)
            {
                canvas.TargetAxis = nCanvas3D.TargetAxis;
            }
            ICanvasCacheContainer canvasCacheContainer = desktopView as ICanvasCacheContainer;
            if (canvasCacheContainer != null)
            {
                canvasCacheContainer.GetCanvasCache().AddCanvas(canvas, viewTag);
            }
            addToGrid(panel, canvas, nCanvas3D);
            return canvas;
        }

        /// <summary>
        /// A paint panel of its size drawn by the painters of its paintables.
        /// </summary>
        public FrameworkElement AddPaintPanel(Panel panel, NPaintPanel nPaintPanel)
        {
            PaintPanel paintPanel = new PaintPanel();
            if (nPaintPanel.Paintables != null)
            {
                foreach (NPaintable paintable in nPaintPanel.Paintables)
                {
                    paintPanel.AddPainter(PainterFactory.Create(paintable));
                }
            }
            SetSizeSettings(paintPanel, nPaintPanel.Width, nPaintPanel.Height, nPaintPanel);
            paintPanel.Repaint();
            addToGrid(panel, paintPanel, nPaintPanel);
            return paintPanel;
        }
    }
}
