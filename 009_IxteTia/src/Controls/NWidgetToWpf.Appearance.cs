/*
 * Turns an NWidget's settings into WPF state on a framework element and places the element in a
 * Grid or Canvas. The full addToGrid overload is the main path, and the shorter overloads feed it.
 * It copies enablement, visibility, style and alignment, calls setAppearance for colours and
 * fonts, and attaches key, mouse and focus handlers that run commands through mainWindow. It may
 * wrap the element in a selector-checkbox Grid and an editor-invisibility ContentControl, then
 * positions and adds the outermost wrapper. The static colour, font and size helpers take the main
 * window or element as a parameter, so they can be called outside a converter instance.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;
using RallaVik;
using Rennetor.NData;
using IxteTia.Bridge;
using IxteTia.Controls;
using IxteTia.TextRenderer;

namespace IxteTia.Controls
{
    public partial class NWidgetToWpf
    {
        /// <summary>
        /// Holds one shared most-recently-used list of picked colours, exposed as an observable
        /// collection so bound colour pickers see each change.
        /// </summary>
        private class CustomColorListHolder
        {
            /// <summary>
            /// Upper bound on ColorList after each insert: the loop trims the list to MaxColors - 1
            /// entries, and the insert adds one more.
            /// </summary>
            private const int MaxColors = 30;

            public ObservableCollection<Xceed.Wpf.Toolkit.ColorItem> ColorList = new ObservableCollection<Xceed.Wpf.Toolkit.ColorItem>();

            /// <summary>
            /// Moves or adds a colour to the front. The loop removes every entry with the same
            /// Color and every entry at index MaxColors - 1 or later, then inserts the item at
            /// index 0. For example, with 30 distinct entries, the entry at index 29 is removed,
            /// leaving 29, and the insert brings the count back to 30. If the colour was already at
            /// index 5, that entry is removed instead, so the colour appears only once, at the top.
            /// </summary>
            public void AddToColorList(Xceed.Wpf.Toolkit.ColorItem item)
            {
                // The index only advances when nothing is removed, because RemoveAt shifts the
                // next entry into position i.
                for (int i = 0; i < ColorList.Count; )
                {
                    var c = ColorList[i];
                    if (item.Color.Equals(c.Color) || i >= MaxColors - 1)
                    {
                        ColorList.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
                ColorList.Insert(0, item);
            }

            /// <summary>
            /// Single shared instance, created when the class is first used, so every caller adds
            /// to the same list.
            /// </summary>
            public static CustomColorListHolder INSTANCE = new CustomColorListHolder();
        }

        /// <summary>
        /// Multi-binding converter that shows a separator when at least one bound element is
        /// visible.
        /// </summary>
        private class SeparatorVisibilityConverter : IMultiValueConverter
        {
            /// <summary>
            /// Returns Visible as soon as any value is a Visibility equal to Visible. Values that
            /// are not Visibility are ignored. An empty array, or one where every value is Hidden,
            /// Collapsed or another type, yields Collapsed.
            /// </summary>
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                foreach (var v in values)
                {
                    if (v is Visibility && (Visibility)v == Visibility.Visible)
                    {
                        return Visibility.Visible;
                    }
                }
                return Visibility.Collapsed;
            }
            /// <summary>
            /// Returns null, so no values are pushed back from the target to the sources.
            /// </summary>
            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                return null;
            }
        }

        /// <summary>
        /// Uses reflection to read WebBrowser's non-public ActiveX field and sets its late-bound
        /// Silent property to true. It returns without change if the field isn't found or the
        /// underlying browser object has not been created yet, and any exception from the property
        /// set is swallowed.
        /// </summary>
        private void SuppressScriptErrorMessages(WebBrowser webBrowser)
        {
            var fi = typeof(WebBrowser).GetField("_axIWebBrowser2", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            if (fi == null) return;
            object browser = fi.GetValue(webBrowser);
            if (browser == null) return;
            try
            {
                browser.GetType().InvokeMember(
                    "Silent",
                    System.Reflection.BindingFlags.SetProperty,
                    null,
                    browser,
                    new object[] { true });
            }
            catch(Exception) { }
        }

        /// <summary>
        /// Instance shortcut that resolves the colour against this instance's mainWindow.
        /// </summary>
        public Brush GetColorBrush(NColor color)
        {
            return GetColorBrush(mainWindow, color);
        }

        /// <summary>
        /// Picks a brush in priority order. A named colour is looked up as a resource on MainView,
        /// a typed system colour is mapped to a system or themed brush, and otherwise a new solid
        /// brush is built from the ARGB components. FindResource throws if the name isn't found,
        /// unlike the TryFindResource calls used for styles elsewhere.
        /// </summary>
        public static Brush GetColorBrush(MainWindow mainWindow, NColor color)
        {
           if (color.Name != null)
           {
               return (Brush)mainWindow.MainView.FindResource(color.Name);
           }
           else if (color.Type != null)
           {
               // Only the two text system colours are mapped; any other system type returns null,
               // so the caller's property receives null.
               switch (color.SystemColorType())
               {
                   case NColor.SystemType.TEXT_SYSCOLOR:
                       return SystemColors.ControlTextBrush;
                   case NColor.SystemType.TEXTINACTIVE_SYSCOLOR:
                       // Uses as, so a resource that isn't a Brush gives null instead of an
                       // exception.
                       return mainWindow.MainView.FindResource("TextDisabledForegroundColor") as Brush;
                   default:
                       return null;
               }
           }
           else
           {
               return new SolidColorBrush(GetColor(color));

           }
        }
        
        /// <summary>
        /// Each int component is cast to byte, so values are expected in 0 to 255. For example,
        /// Alpha 255, Red 255, Green 0, Blue 0 gives opaque red.
        /// </summary>
        public static Color GetColor(NColor color)
        {
            return Color.FromArgb((byte) color.Alpha, (byte) color.Red, (byte) color.Green, (byte) color.Blue);
        }

        /// <summary>
        /// Convenience overloads: unless given explicitly, tag and pathTag come from the widget and
        /// serve both as the event tags and as the actual widget tags, appearance is applied, and
        /// no context-menu handler is shared.
        /// </summary>
        private void addToGrid(Panel panel, FrameworkElement control, NWidget widget)
        {
            addToGrid(panel, control, widget, true, widget.Tag, widget.PathTag, widget.Tag, widget.PathTag, null);
        }

        private void addToGrid(Panel panel, FrameworkElement control, NWidget widget, bool applyAppearance)
        {
            addToGrid(panel, control, widget, applyAppearance, widget.Tag, widget.PathTag, widget.Tag, widget.PathTag, null);
        }

        private void addToGrid(Panel panel, FrameworkElement control, NWidget widget, string tag, string pathTag)
        {
            addToGrid(panel, control, widget, true, tag, pathTag, tag, pathTag, null);
        }

        private void addToGrid(Panel panel, FrameworkElement control, NWidget widget, ContextMenuHandler contextMenuHelper)
        {
            addToGrid(panel, control, widget, true, widget.Tag, widget.PathTag, widget.Tag, widget.PathTag, contextMenuHelper);
        }

        /// <summary>
        /// Configures control from widget, then adds it to panel. The order matters. Visibility and
        /// alignment must be set before the optional selector Grid copies them. Listeners, Name and
        /// Tag go on the inner control before any wrapping. Positioning is applied to the outermost
        /// element, because that is the child the panel receives. tag and pathTag identify the
        /// widget in key, mouse, focus and selector events, while actualWidgetTag and
        /// actualWidgetPathTag build the element's Name and Tag.
        /// </summary>
        private void addToGrid(Panel panel, FrameworkElement control, NWidget widget, bool applyAppearance, string tag, string pathTag, string actualWidgetTag, string actualWidgetPathTag, ContextMenuHandler contextMenuHelper)
        {
            if (widget.ToolTip != null)
            {
                WidgetUpdateManager.UpdateToolTip(control, widget.ToolTip);
            }


            // Context menus are only wired when AddListeners is set. A caller-supplied handler is
            // reused, otherwise one is created for this control. Opening and visibility changes of
            // the menu are routed to it.
            if (widget.HasContextMenu && AddListeners)
            {
                WidgetUtil.AddContextMenu(control);
                if (contextMenuHelper == null)
                    contextMenuHelper = new ContextMenuHandler(mainWindow, control);
                control.ContextMenuOpening += new ContextMenuEventHandler(contextMenuHelper.WidgetContextMenuOpening);
                control.ContextMenu.IsVisibleChanged += new DependencyPropertyChangedEventHandler(contextMenuHelper.WidgetContextMenuVisibleChanged);
            }

            // Also records that the widget itself set the disabled state, as distinct from later
            // enable changes.
            if (!widget.IsEnabled)
            {
                control.IsEnabled = false;
                AttachedProperties.SetWidgetSetEnabledState(control, false);
            }

            // An invisible widget is Collapsed, taking no space, when IsCollapsed is set;
            // otherwise it is Hidden and keeps its layout space.
            if (!widget.IsVisible)
            {
                control.Visibility = widget.IsCollapsed ? Visibility.Collapsed : Visibility.Hidden;
            }

            // In the live preview view the control is simply hidden. In other views the attached
            // flag is set, and near the end the control is wrapped in a styled ContentControl.
            if (!widget.IsEditorVisible)
            {
                if ("application_live_preview".Equals(viewTag))
                {
                    control.Visibility = Visibility.Hidden;
                }
                else {
                    AttachedProperties.SetIsEditorVisible(control, false);
                }
            }

            if (!widget.IsEditorEnabled)
            {
                AttachedProperties.SetIsEditorEnabled(control, false);
                // For a BorderPanel the flag is also set on its inner content, so that element
                // carries the marker as well.
                if (control is BorderPanel)
                {
                    BorderPanel bp = control as BorderPanel;
                    if (bp.PanelContent != null && bp.PanelContent is UIElement)
                    {
                        AttachedProperties.SetIsEditorEnabled((UIElement)bp.PanelContent, false);
                    }
                }
            }

            AttachedProperties.SetWidgetBlockingMethod(control, WidgetUtil.GetWidgetBlockingMethod(widget));

            // TryFindResource returns null for an unknown key, so a missing style leaves the
            // control unstyled. For container wrappers the style is applied to the inner Grid or
            // Canvas that its TargetType matches, not to the wrapper.
            if (control != null && widget.StyleTag != null)
            {
                Style style = (Style)mainWindow.MainView.TryFindResource(widget.StyleTag);

                if (style != null)
                {
                    // For a ScrollViewer the style goes to its content only when both the content
                    // type and TargetType are Grid, or both are Canvas. Any other combination
                    // applies nothing.
                    if (control is ScrollViewer)
                    {
                        if (((ScrollViewer)control).Content is Grid && style.TargetType == typeof(Grid))
                        {
                            ((Grid)((ScrollViewer)control).Content).Style = style;
                        }
                        else if (((ScrollViewer)control).Content is Canvas && style.TargetType == typeof(Canvas))
                        {
                            ((Canvas)((ScrollViewer)control).Content).Style = style;
                        }
                    }
                    else if (control is BorderPanel)
                    {
                        // A Grid-target style goes to the Grid inside a scrolling BorderPanel,
                        // otherwise straight to the panel's content element.
                        if (style.TargetType == typeof(Grid))
                        {
                            FrameworkElement fw = (FrameworkElement)((BorderPanel)control).PanelContent;

                            if (fw is ScrollViewer && ((ScrollViewer)fw).Content is Grid)
                            {
                                ((Grid)((ScrollViewer)fw).Content).Style = style;
                            }
                            else
                            {
                                fw.Style = style;
                            }
                        }
                        else if (style.TargetType == typeof(Canvas))
                        {
                            FrameworkElement fw = (FrameworkElement)((BorderPanel)control).PanelContent;
                            if (fw is ScrollViewer && ((ScrollViewer)fw).Content is Canvas)
                            {
                                ((Canvas)((ScrollViewer)fw).Content).Style = style;
                            }
                            else
                            {
                                fw.Style = style;
                            }
                        }
                    }
                    else if (control is UntitledBorderPanel)
                    {
                        // Same rule as BorderPanel, but the inner element is reached through
                        // PanelBorder.Child.
                        if (style.TargetType == typeof(Grid))
                        {
                            FrameworkElement fw = (FrameworkElement)((UntitledBorderPanel)control).PanelBorder.Child;
                            if (fw is ScrollViewer && ((ScrollViewer)fw).Content is Grid)
                            {
                                ((Grid)((ScrollViewer)fw).Content).Style = style;
                            }
                            else
                            {
                                fw.Style = style;
                            }
                        }
                        else if (style.TargetType == typeof(Canvas))
                        {
                            FrameworkElement fw = (FrameworkElement)((UntitledBorderPanel)control).PanelBorder.Child;
                            if (fw is ScrollViewer && ((ScrollViewer)fw).Content is Canvas)
                            {
                                ((Canvas)((ScrollViewer)fw).Content).Style = style;
                            }
                            else
                            {
                                fw.Style = style;
                            }
                        }
                    }
                    else
                    {
                        // Any other control receives the style directly.
                        control.Style = style;
                    }
                }
            }

            // setup other appearance stuff
            if (applyAppearance)
            {
                setAppearance(control, widget, true);
            }

            // A fill policy in the matching direction forces Stretch. Otherwise the alignment enum
            // is mapped, and a value not listed leaves the control's current HorizontalAlignment
            // as it is.
            if (NLayoutInfo.SizePolicy.FILL_HOR == widget.LayoutInfo.FillPolicy() || NLayoutInfo.SizePolicy.FILL_BOTH == widget.LayoutInfo.FillPolicy())
            {
                control.HorizontalAlignment = HorizontalAlignment.Stretch;
            }
            else
            {
                switch (widget.LayoutInfo.getHorizontalAlignment())
                {
                    case NLayoutInfo.HorizontalAlignment.LEFT_ALIGNMENT: control.HorizontalAlignment = HorizontalAlignment.Left; break;
                    case NLayoutInfo.HorizontalAlignment.HCENTER_ALIGNMENT: control.HorizontalAlignment = HorizontalAlignment.Center; break;
                    case NLayoutInfo.HorizontalAlignment.RIGHT_ALIGNMENT: control.HorizontalAlignment = HorizontalAlignment.Right; break;
                    case NLayoutInfo.HorizontalAlignment.FILL: control.HorizontalAlignment = HorizontalAlignment.Stretch; break;
                }
            }

            // Vertical counterpart of the rule above, using FILL_VER or FILL_BOTH.
            if (NLayoutInfo.SizePolicy.FILL_VER == widget.LayoutInfo.FillPolicy() || NLayoutInfo.SizePolicy.FILL_BOTH == widget.LayoutInfo.FillPolicy())
            {
                control.VerticalAlignment = VerticalAlignment.Stretch;
            }
            else
            {
                switch (widget.LayoutInfo.getVerticalAlignment())
                {
                    case NLayoutInfo.VerticalAlignment.TOP_ALIGNMENT: control.VerticalAlignment = VerticalAlignment.Top; break;
                    case NLayoutInfo.VerticalAlignment.VCENTER_ALIGNMENT: control.VerticalAlignment = VerticalAlignment.Center; break;
                    case NLayoutInfo.VerticalAlignment.BOTTOM_ALIGNMENT: control.VerticalAlignment = VerticalAlignment.Bottom; break;
                    case NLayoutInfo.VerticalAlignment.FILL: control.VerticalAlignment = VerticalAlignment.Stretch; break;
                }
            }

            NTextField textField = widget as NTextField;
            // Key handlers are needed when the widget declares keys or is a text field with a
            // trigger listener. In the second case keys may be null, so an empty array is used as
            // the base.
            if (widget.Keys != null || (textField != null && textField.HasTriggerListener))
            {
                if (AddListeners)
                {
                    FrameworkElement partToListenOn = control;
                    int[] keys = widget.Keys == null ? new int[0] : widget.Keys;
                    // For an ExpressionCompletionBox the handlers go on its inner ExpressionEdit,
                    // the part that receives the keystrokes.
                    var ecb = partToListenOn as ExpressionCompletionBox;
                    if (ecb != null)
                        partToListenOn = ecb.ExpressionEdit;
                    if (textField != null && textField.HasTriggerListener)
                    {
                        // CR and KPAD_ENTER. Required since event for CR is not fired...
                        keys = keys.Union(new int[] { 10, 162 }).ToArray();
                    }
                    // One handler instance serves both KeyDown and KeyUp for the resulting key
                    // list. Union also drops duplicates if the widget already listed those codes.
                    KeyStrokeEventHandler wpfEventHandler = new KeyStrokeEventHandler(keys, widget.ConsumedKeys, tag, viewTag, mainWindow);
                    partToListenOn.KeyDown += new System.Windows.Input.KeyEventHandler(wpfEventHandler.HandleKeyDown); // fired at key-down remember to check spaces etc.
                    partToListenOn.KeyUp += new System.Windows.Input.KeyEventHandler(wpfEventHandler.HandleKeyUp);  // fired at key-up remember to check spaces etc.
                }
            }

            // One MouseEventHandler is shared by every event name the widget lists. RELEASED and
            // CLICKED both hook MouseUp, so listing both adds two MouseUp subscriptions.
            if (widget.MouseEvents != null && AddListeners)
            {
                MouseEventHandler wpfEventHandler = new MouseEventHandler(tag, viewTag, mainWindow);
                foreach (string e in widget.MouseEvents)
                {
                    switch (e)
                    {
                        case "PRESSED":
                            control.MouseDown += new System.Windows.Input.MouseButtonEventHandler(wpfEventHandler.HandleMouseDown);
                            break;
                        case "RELEASED":
                            control.MouseUp += new System.Windows.Input.MouseButtonEventHandler(wpfEventHandler.HandleMouseUp);
                            break;
                        case "CLICKED":
                            control.MouseUp += new System.Windows.Input.MouseButtonEventHandler(wpfEventHandler.HandleMouseClick);
                            break;
                        case "DOUBLECLICKED":
                            // Double-click is only wired for Control subclasses, because
                            // MouseDoubleClick is declared on Control; other elements get no
                            // handler. MultiTreeView exposes its own DoubleClick routed event,
                            // which is used instead.
                            if (control is Control)
                            {
                                // here we should avoid registering more than one listener.
                                Control e1 = control as Control;
                                if (e1 is MultiTreeView)
                                {
                                    (e1 as MultiTreeView).DoubleClick += new RoutedEventHandler(wpfEventHandler.HandleMouseDoubleClick);
                                }
                                else
                                {
                                    e1.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(wpfEventHandler.HandleMouseDoubleClick);
                                }

                            }
                            break;
                        case "MOVED":
                            control.MouseMove += new System.Windows.Input.MouseEventHandler(wpfEventHandler.HandleMouseMove);
                            break;
                        case "WHEELMOVED": control.MouseWheel += new System.Windows.Input.MouseWheelEventHandler(wpfEventHandler.HandleMouseWheel); break;
                        case "ENTER":
                            control.MouseEnter += new System.Windows.Input.MouseEventHandler(wpfEventHandler.HandleMouseEnter);
                            break;
                        case "EXIT":
                            control.MouseLeave += new System.Windows.Input.MouseEventHandler(wpfEventHandler.HandleMouseExit);
                            break;
                        // An unrecognised name throws, so addToGrid stops before the control is
                        // positioned or added to the panel.
                        default: throw new Exception("Unknown mouse event type.");
                    }
                }
            }

            // Focus changes run a WidgetFocusCommand carrying pathTag, with true on gain and false
            // on loss.
            if (widget.HasFocusListeners && AddListeners) {
                control.GotFocus += (object s, RoutedEventArgs e) => mainWindow.CommandManager.Run(new WidgetFocusCommand(mainWindow, pathTag, viewTag,true));
                control.LostFocus += (object s, RoutedEventArgs e) => mainWindow.CommandManager.Run(new WidgetFocusCommand(mainWindow, pathTag, viewTag,false));
            }


            // Name and Tag come from the actual widget tags. Tag holds a WidgetPath with view, tag
            // and path, so event code can identify the widget from the element.
            control.Name = WidgetUtil.GetWidgetName(actualWidgetPathTag);
            control.Tag = new WidgetPath(viewTag, actualWidgetTag, actualWidgetPathTag);

            // ShowCheckSelect is read as bit flags. Bit value 1 adds a selector checkbox, and bit
            // value 2 sets its initial check. For example, 3 gives a checked box, 1 an unchecked
            // one, and 2 no box at all.
            if ((widget.ShowCheckSelect & 1) > 0)
            {
                // The wrapper Grid has an Auto column for the checkbox and a Star column for the
                // control. It copies the control's visibility and alignment, which is why those
                // were set earlier.
                Grid grid = new Grid();
                ColumnDefinition cd = new ColumnDefinition();
                cd.Width = new GridLength(1, GridUnitType.Auto);
                grid.ColumnDefinitions.Add(cd);
                cd = new ColumnDefinition();
                cd.Width = new GridLength(1, GridUnitType.Star);
                grid.ColumnDefinitions.Add(cd);
                grid.Visibility = control.Visibility;
                grid.HorizontalAlignment = control.HorizontalAlignment;
                grid.VerticalAlignment = control.VerticalAlignment;

                CheckBox cb = new CheckBox();
                // The suffix gives the checkbox its own name and WidgetPath, distinct from the
                // wrapped widget's.
                string widgetExtra = "_extra_selector_check_box";
                cb.Name = WidgetUtil.GetWidgetName(pathTag + widgetExtra);
                cb.Tag = new WidgetPath(viewTag, tag + widgetExtra, pathTag + widgetExtra);
                cb.IsChecked = ((widget.ShowCheckSelect & 2) > 0);
                cb.VerticalAlignment = VerticalAlignment.Center;
                cb.ToolTip = FlLocale.getString("Select_data_source");
                Style style1 = (Style)mainWindow.MainView.TryFindResource("SelectorCheckBoxStyle");
                cb.Style = style1;

                if (AddListeners)
                {
                    // The click command targets the widget's own Tag and PathTag, not the tag
                    // arguments. It sends a CHECKBOX_SELECTOR change whose value is the nullable
                    // bool's text, such as "True" or "False".
                    WidgetPath origPath = new WidgetPath(viewTag, widget.Tag, widget.PathTag);
                    cb.Click += new RoutedEventHandler((object s, RoutedEventArgs e) => mainWindow.CommandManager.Run(new WidgetChangeCommand(mainWindow, origPath.PathTag, origPath.ViewTag, WidgetChangeCommand.ChangeWidgetType.CHECKBOX_SELECTOR, cb.IsChecked.ToString())));
                }

                // Grid positioning.
                Grid.SetRow(cb, 0);
                Grid.SetColumn(cb, 0);
                Grid.SetRowSpan(cb, 1);
                Grid.SetColumnSpan(cb, 1);
                grid.Children.Add(cb);
                Grid.SetRow(control, 0);
                Grid.SetColumn(control, 1);
                Grid.SetRowSpan(control, 1);
                Grid.SetColumnSpan(control, 1);
                grid.Children.Add(control);

                // From here on, control refers to the wrapper Grid, so positioning and panel
                // insertion act on it.
                control = grid;
            }

            // Mirrors the editor-visibility check above. Outside live preview, the element is
            // wrapped in a ContentControl styled EditorFormObjectInvisible, and the string Tag
            // marks the wrapper so update code can recognise it.
            if (!widget.IsEditorVisible && !"application_live_preview".Equals(viewTag))
            {
                ContentControl procControl = new ContentControl();
                procControl.Style = (Style)mainWindow.MainView.TryFindResource("EditorFormObjectInvisible");
                procControl.Content = control;

                // Replace for correct handling during update as well.
                control = procControl;
                procControl.Tag = "FormObjectInvisibleWrapper";
            }

            // The overload is chosen by panel type. Any panel that is not a Canvas takes the Grid
            // path, which sets Grid attached properties from the widget's LayoutInfo.
            if (panel is Canvas)
                positionToPanel(panel as Canvas, control, widget);
            else
                positionToPanel(panel as Grid, control, widget);

            panel.Children.Add(control);
        }

        /// <summary>
        /// Applies the foreground colour, the background when applyBackground is true, and the
        /// font. Elements that are neither Control nor TextBlock get no foreground. A null
        /// Foreground leaves the current foreground unchanged.
        /// </summary>
        private void setAppearance(FrameworkElement control, NWidget widget, bool applyBackground)
        {
            if (widget.Foreground != null)
            {
                if (control is ExpressionCompletionBox)
                {
                    ExpressionCompletionBox ecb = control as ExpressionCompletionBox;
                    // The colour is set on the inner ExpressionEdit rather than on the
                    // ExpressionCompletionBox.
                    ecb.ExpressionEdit.Foreground = GetColorBrush(widget.Foreground);
                }
                else
                {
                    Control c = control as Control;
                    if (c != null)
                    {
                        c.Foreground = GetColorBrush(widget.Foreground);
                    }
                    else if (control is TextBlock)
                    {
                        ((TextBlock)control).Foreground = GetColorBrush(widget.Foreground);
                    }

                }
            }
            if (applyBackground)
                setBackground(control, widget);



            // Modification of existing font. (Cannot be dependent on widget, since font could get lost with widget).
            SetFont(control, widget.Font);
        }

        /// <summary>
        /// Applies nFont to the element; a null font changes nothing. The name "systemfont" and a
        /// non-positive size fall back to the element's default font info. Each branch is tested in
        /// order and only the first match runs, so EquationLabel and Section are handled before the
        /// general Control and TextBlock branches.
        /// </summary>
        public static void SetFont(FrameworkElement control, NFont nFont)
        {
            if (nFont != null)
            {
                DefaultFontInfoHolder.DefaultFontInfo info = DefaultFontInfoHolder.GetDefaultFontInfo(control);


                if (control is EquationLabel)
                {
                    // EquationLabel receives a whole CsFont. Here only a negative size is replaced
                    // by the default, so a size of 0 is kept. In the Control and TextBlock
                    // branches, anything not above 0 is replaced.
                    CsFont originalFont = new CsFont(nFont);
                    if (nFont.Name == "systemfont")
                    {
                        originalFont.Name = info.CsFont.Name;
                    }
                    if (nFont.Size < 0)
                    {
                        originalFont.Size = info.CsFont.Size;
                    }
                    ((EquationLabel)control).Font = originalFont;
                }
                else if (control is Section)
                {
                    // A Section is styled through its label by recursing into SetFont.
                    Section s = control as Section;
                    SetFont(s.SectionLabel, nFont);
                }
                else if (control is Control)
                {
                    Control c = control as Control;
                    CsFont font = new CsFont(nFont);
                    if (!"systemfont".Equals(nFont.Name))
                    {
                        c.FontFamily = font.GetFontFamily();
                    }
                    else
                    {
                        c.FontFamily = info.FontFamily;
                    }
                    // For example, Size 12 sets FontSize 12, while Size 0 or -1 restores the
                    // default size from info.
                    if (nFont.Size > 0)
                    {
                        c.FontSize = font.Size;
                    }
                    else
                    {
                        c.FontSize = info.FontSize;
                    }
                    c.FontWeight = font.getFontWeight();
                    c.FontStyle = font.getFontStyle();

                    // Text decorations are not a Control property, so they go to the TextBlock
                    // content of a CheckBox or RadioButton, or to a TextArea's inner box. Other
                    // controls keep their decorations unchanged.
                    if (c is CheckBox)
                    {
                        if (((CheckBox)c).Content is TextBlock)
                        {
                            ((TextBlock)((CheckBox)c).Content).TextDecorations = font.getTextDecorations();
                        }
                    }
                    else if (c is RadioButton)
                    {
                        if (((RadioButton)c).Content is TextBlock)
                        {
                            ((TextBlock)((RadioButton)c).Content).TextDecorations = font.getTextDecorations();
                        }
                    }
                    else if (c is TextArea)
                    {
                        ((TextArea)c).TextAreaBox.TextDecorations = font.getTextDecorations();
                    }

                }
                else if (control is TextBlock)
                {
                    TextBlock c = control as TextBlock;
                    CsFont font = new CsFont(nFont);
                    if (!"systemfont".Equals(nFont.Name))
                    {
                        c.FontFamily = font.GetFontFamily();
                    }
                    else
                    {
                        c.FontFamily = info.FontFamily;
                    }
                    if (nFont.Size > 0)
                    {
                        c.FontSize = font.Size;
                    }
                    else
                    {
                        c.FontSize = info.FontSize;
                    }
                    
                    c.FontWeight = font.getFontWeight();
                    c.FontStyle = font.getFontStyle();
                    c.TextDecorations = font.getTextDecorations();
                }
            }
        }

        /// <summary>
        /// Sets a background image or colour and records the image settings on the control through
        /// BgImageInfoHolder. When no image applies, the record is set to nulls.
        /// </summary>
        private void setBackground(FrameworkElement control, NWidget widget)
        {
            // Only containers carry a background image. The brush is applied to the innermost
            // content, reached through an optional BorderPanel or UntitledBorderPanel and then an
            // optional ScrollViewer. The background colour, when set, is passed along with the
            // image.
            if (widget is NAbstractContainer && ((NAbstractContainer)widget).BgImage != null)
            {
                NAbstractContainer container = (NAbstractContainer)widget;
                BgImageInfoHolder.SetBgImageInfo(control, container.BgImage, container.BgImageHorMode, container.BgImageVerMode);

                // Dig deeper with couple of ifs...
                FrameworkElement usedControl = control;
                if (usedControl is BorderPanel)
                {
                    usedControl = (FrameworkElement)((BorderPanel)control).PanelContent;
                }
                else if (usedControl is UntitledBorderPanel)
                {
                    usedControl = (FrameworkElement)((UntitledBorderPanel)control).PanelBorder.Child;
                }

                if (usedControl is ScrollViewer)
                {
                    usedControl = (FrameworkElement)((ScrollViewer)usedControl).Content;
                }

                // If the innermost element is neither a Panel nor a Control, no brush is applied,
                // though the image info is still recorded.
                if (usedControl is Panel)
                {
                    WidgetUtil.ApplyBgImageBrush((Panel)usedControl, container.BgImage, widget.Background != null ? GetColorBrush(widget.Background) : null, container.GetBgImgHorizontalMode(), container.GetBgImgVerticalMode());
                }
                else if (usedControl is Control)
                {
                    WidgetUtil.ApplyBgImageBrush((Control)usedControl, container.BgImage, widget.Background != null ? GetColorBrush(widget.Background) : null, container.GetBgImgHorizontalMode(), container.GetBgImgVerticalMode());
                }
            }
            else if (widget.Background != null)
            {
                BgImageInfoHolder.SetBgImageInfo(control, null, null, null);

                Control c = control as Control;
                // NonGrowingTextBox is tested before the general Control branch, so the colour
                // lands on its inner TextField. Other elements that are not a Control, TextBlock
                // or Panel get no colour.
                if (c is NonGrowingTextBox)
                {
                    ((NonGrowingTextBox)c).TextField.Background = GetColorBrush(widget.Background);
                }
                else if (c != null)
                {
                    c.Background = GetColorBrush(widget.Background);
                }
                else if (control is TextBlock)
                {
                    ((TextBlock)control).Background = GetColorBrush(widget.Background);
                }
                else if (control is Panel)
                {
                    ((Panel)control).Background = GetColorBrush(widget.Background);
                }

            }
            else
            {
                BgImageInfoHolder.SetBgImageInfo(control, null, null, null);
            }

        }

        /// <summary>
        /// Canvas placement reads FixedLayoutInfo, which must be non-null for widgets placed on a
        /// Canvas. It sets left, top and z-order, and a tab index for Control elements only.
        /// </summary>
        private void positionToPanel(Canvas panel, FrameworkElement control, NWidget widget)
        {
            NFixedLayoutInfo fli = widget.FixedLayoutInfo;
            Canvas.SetLeft(control, fli.X);
            Canvas.SetTop(control, fli.Y);
            Canvas.SetZIndex(control, fli.ZIndex);
            Control c = control as Control;
            if (c != null)
            {
                c.TabIndex = fli.TabIndex;
            }
        }

        /// <summary>
        /// Grid placement sets row, column and spans from LayoutInfo. The margin is written only if
        /// at least one margin is 0 or more, and a negative side is clamped to 0. For example,
        /// horizontal 5 and vertical -1 give a Thickness of (5,0,5,0), while -1 for both leaves the
        /// existing margin.
        /// </summary>
        private void positionToPanel(Grid panel, FrameworkElement control, NWidget widget)
        {
            Grid.SetRow(control, widget.LayoutInfo.Row);
            Grid.SetColumn(control, widget.LayoutInfo.Column);
            Grid.SetRowSpan(control, widget.LayoutInfo.RowSpan);
            Grid.SetColumnSpan(control, widget.LayoutInfo.ColumnSpan);
            if (widget.LayoutInfo.HorizontalMargin >= 0 || widget.LayoutInfo.VerticalMargin >= 0)
            {
                int vertM = Math.Max(widget.LayoutInfo.VerticalMargin, 0);
                int horizM = Math.Max(widget.LayoutInfo.HorizontalMargin, 0);
                Thickness margin = new Thickness(horizM, vertM, horizM, vertM);
                control.Margin = margin;
            }
        }

        /// <summary>
        /// Applies a width and height, skipping either when it is negative. For a widget with
        /// LayoutInfo and no FixedLayoutInfo that fills in a direction, the value becomes a
        /// minimum, so the control can still stretch. Otherwise it is an exact size. For example,
        /// width 120 with FILL_HOR sets MinWidth 120, while with LEFT_ALIGNMENT it sets Width 120.
        /// </summary>
        public static void SetSizeSettings(FrameworkElement control, int width, int height, NWidget nwidget)
        {
            NLayoutInfo nli = nwidget.LayoutInfo;
            bool fixedLayout = nwidget.FixedLayoutInfo != null;
            if (width >= 0)
            {
                if (!fixedLayout && nli != null)
                {
                    if (NLayoutInfo.SizePolicy.FILL_BOTH == nli.FillPolicy() ||
                        NLayoutInfo.SizePolicy.FILL_HOR == nli.FillPolicy() ||
                        nli.getHorizontalAlignment() == NLayoutInfo.HorizontalAlignment.FILL)
                    {
                        control.MinWidth = width;
                    } 
                    else 
                    {
                        control.Width = width;
                    }

                }
                else
                {
                    control.Width = width;
                }
            }
            // Vertical counterpart, using FILL_VER, FILL_BOTH or FILL vertical alignment to choose
            // MinHeight over Height.
            if (height >= 0)
            {
                if (!fixedLayout && nli != null)
                {
                    if (NLayoutInfo.SizePolicy.FILL_BOTH == nli.FillPolicy() ||
                        NLayoutInfo.SizePolicy.FILL_VER == nli.FillPolicy() ||
                        nli.getVerticalAlignment() == NLayoutInfo.VerticalAlignment.FILL)
                    {
                        control.MinHeight = height;
                    }
                    else
                    {
                        control.Height = height;
                    }

                }
                else
                {
                    control.Height = height;
                }
            }
        }

    }
}
