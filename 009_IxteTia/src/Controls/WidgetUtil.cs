using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using RallaVik;
using Rennetor.Command;
using Rennetor.NData;
using IxteTia.Bridge;
using IxteTia.TextRenderer;

namespace IxteTia.Controls
{
    /// <summary>
    /// Helpers shared by the widget builder and the desktop: widget names and paths, images by
    /// icon name, context menus and actions sent to the server, blocking, tree searches.
    /// </summary>
    public static class WidgetUtil
    {
        /// <summary>
        /// How a widget takes the desktop's blocking while a blocking command runs: as its parent
        /// does (the default), or never blocked.
        /// </summary>
        public enum WidgetBlockingMethod
        {
            DEFAULT_NON_BLOCKED,
            NON_BLOCKED
        }

        /// <summary>
        /// The value of a card pack that shows no card.
        /// </summary>
        public const string NOCARDSELECTED = "nocardselected";

        /// <summary>
        /// The font of rendered equations when no other is given.
        /// </summary>
        public static CsFont DefaultFont
        {
            get { return new CsFont("default", 9, CsFont.NORMAL); }
        }

        #region names and paths

        /// <summary>
        /// A control name (letters, digits, underscores, not starting with a digit) for a tag or
        /// path tag; other characters are written as _xHH_. A null tag gives null.
        /// </summary>
        public static string GetWidgetName(string tag)
        {
            if (tag == null)
            {
                return null;
            }
            StringBuilder name = new StringBuilder();
            if (tag.Length == 0 || char.IsDigit(tag[0]))
            {
                name.Append('_');
            }
            foreach (char c in tag)
            {
                if ((c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z') || (c >= '0' && c <= '9'))
                {
                    name.Append(c);
                }
                else if (c == '_')
                {
                    name.Append("__");
                }
                else
                {
                    name.Append("_x").Append(((int)c).ToString("X")).Append('_');
                }
            }
            return name.ToString();
        }

        /// <summary>
        /// The name of a menu item: the action's context, then the item's tag under the full name of
        /// its menu (quick access items are known by their context and menu, quickmenu).
        /// </summary>
        public static string GetWidgetName(NAction action, string menuFullName, NMenuItem menuItem)
        {
            string tag = menuItem != null && menuItem.Tag != null ? menuItem.Tag : action.Tag;
            return GetWidgetName(action.Context + (menuFullName != null ? menuFullName + "/" + tag : tag));
        }

        /// <summary>
        /// The view tag and path tag of the control's widget, or null when its Tag holds none.
        /// </summary>
        public static string GetWidgetFullPathTag(FrameworkElement control)
        {
            WidgetPath widgetPath = control == null ? null : control.Tag as WidgetPath;
            if (widgetPath == null)
            {
                return null;
            }
            return widgetPath.ViewTag + "/" + widgetPath.PathTag;
        }

        public static string GetComboItemName(string value, ComboBox comboBox)
        {
            return GetWidgetName(comboBox.Name + "_" + value);
        }

        public static string GetListItemName(string value, ListBox listBox)
        {
            return GetWidgetName(listBox.Name + "_" + value);
        }

        #endregion

        #region blocking

        public static WidgetBlockingMethod GetBlockingMethod(string blockingMethod)
        {
            WidgetBlockingMethod method;
            if (blockingMethod != null && Enum.TryParse(blockingMethod, true, out method))
            {
                return method;
            }
            return WidgetBlockingMethod.DEFAULT_NON_BLOCKED;
        }

        /// <summary>
        /// The server gives a single widget no blocking method: it follows its parent.
        /// </summary>
        public static WidgetBlockingMethod GetWidgetBlockingMethod(NWidget widget)
        {
            return WidgetBlockingMethod.DEFAULT_NON_BLOCKED;
        }

        /// <summary>
        /// Blocks (unblock false) or unblocks the element: its enabled state when setEnabled, its
        /// hit testing when setHitTest. Elements marked NON_BLOCKED are left alone; when such an
        /// element lies below, the blocking goes down to the element's children instead (a
        /// disabled parent would disable it too). Unblocking keeps a widget disabled that the
        /// server disabled.
        /// </summary>
        public static void SetBlocking(FrameworkElement element, bool unblock, bool setEnabled, bool setHitTest, bool recursive)
        {
            if (element == null || AttachedProperties.GetWidgetBlockingMethod(element) == WidgetBlockingMethod.NON_BLOCKED)
            {
                return;
            }
            if (recursive && HasNonBlockedDescendant(element))
            {
                foreach (object child in LogicalTreeHelper.GetChildren(element))
                {
                    SetBlocking(child as FrameworkElement, unblock, setEnabled, setHitTest, recursive);
                }
                return;
            }
            if (setEnabled)
            {
                element.IsEnabled = unblock ? AttachedProperties.GetWidgetSetEnabledState(element) : false;
            }
            if (setHitTest)
            {
                element.IsHitTestVisible = unblock;
            }
        }

        private static bool HasNonBlockedDescendant(DependencyObject element)
        {
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                DependencyObject d = child as DependencyObject;
                if (d == null)
                {
                    continue;
                }
                if (AttachedProperties.GetWidgetBlockingMethod(d) == WidgetBlockingMethod.NON_BLOCKED || HasNonBlockedDescendant(d))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Ties the running command to the button, so that clicks while it runs start nothing; the
        /// tie is let go once the dispatcher is idle again.
        /// </summary>
        public static void preventDoubleClick(UIElement button, BridgeCommand command, MainWindow mainWindow)
        {
            AttachedProperties.SetRunningButtonCommand(button, command, mainWindow);
            mainWindow.MainView.GetDispatcher().BeginInvoke(DispatcherPriority.ContextIdle, (Action)(() =>
            {
                AttachedProperties.ClearRunningButtonCommand(button, mainWindow);
            }));
        }

        #endregion

        #region actions and menus

        public static void RunAction(MainWindow mainWindow, string actionTag)
        {
            RunAction(mainWindow, actionTag, null, null, null, null);
        }

        public static void RunAction(MainWindow mainWindow, string actionTag, string viewTag, string context, string widgetTag, string menuContext)
        {
            RunAction(mainWindow, actionTag, viewTag, context, widgetTag, menuContext, true, null, false, false, null, null, false);
        }

        /// <summary>
        /// Sends the action to the server. onStart sees the command before it goes; with wait the
        /// call returns when the server has answered; onSuccessfulStart runs once it is sent.
        /// </summary>
        public static void RunAction(MainWindow mainWindow, string actionTag, string viewTag, string context, string widgetTag, string menuContext,
            bool isBlocking, string[] arguments, bool modelBuilder, bool isX, Action onSuccessfulStart, Action<BridgeCommand> onStart = null, bool wait = false)
        {
            RunActionCommand command = new RunActionCommand(mainWindow, actionTag, viewTag, context, widgetTag, menuContext, isBlocking, arguments, modelBuilder, isX);
            if (onStart != null)
            {
                onStart(command);
            }
            if (wait)
            {
                mainWindow.CommandManager.RunAndWait(command);
            }
            else
            {
                mainWindow.CommandManager.Run(command);
            }
            if (onSuccessfulStart != null)
            {
                onSuccessfulStart();
            }
        }

        public static string[] GetArguments(MainWindow mainWindow, NAction action)
        {
            return GetArguments(mainWindow, action, Keyboard.FocusedElement as FrameworkElement);
        }

        /// <summary>
        /// What an action needs of its target text field: the field's path tag, its text and the
        /// caret and selection. No arguments when the target is no widget's text field.
        /// </summary>
        public static string[] GetArguments(MainWindow mainWindow, NAction action, FrameworkElement target)
        {
            TextBox textBox = target as TextBox;
            if (textBox == null)
            {
                return null;
            }
            // The field's widget: the field, or the wrapper (non-growing box, completion box) that
            // carries its path.
            FrameworkElement owner = textBox;
            while (owner != null && !(owner.Tag is WidgetPath))
            {
                owner = (owner.Parent ?? VisualTreeHelper.GetParent(owner)) as FrameworkElement;
            }
            if (owner == null)
            {
                return null;
            }
            return new string[] {
                ((WidgetPath)owner.Tag).PathTag,
                textBox.Text,
                textBox.CaretIndex.ToString(),
                textBox.SelectionStart.ToString(),
                textBox.SelectionLength.ToString()
            };
        }

        /// <summary>
        /// Gives the control a context menu (hidden until filled) when it has none.
        /// </summary>
        public static void AddContextMenu(FrameworkElement control)
        {
            if (control.ContextMenu == null)
            {
                control.ContextMenu = new ContextMenu();
            }
        }

        /// <summary>
        /// Fills the context menu from the server's menu; false when nothing is left to show.
        /// </summary>
        public static bool GetContextMenu(MainWindow mainWindow, ContextMenu contextMenu, NMenu menu, string viewTag)
        {
            contextMenu.Items.Clear();
            AddMenuItems(mainWindow, contextMenu.Items, menu, viewTag);
            // Separators at the ends or twice in a row are dropped.
            while (contextMenu.Items.Count > 0 && contextMenu.Items[0] is Separator)
            {
                contextMenu.Items.RemoveAt(0);
            }
            while (contextMenu.Items.Count > 0 && contextMenu.Items[contextMenu.Items.Count - 1] is Separator)
            {
                contextMenu.Items.RemoveAt(contextMenu.Items.Count - 1);
            }
            contextMenu.Visibility = contextMenu.Items.Count > 0 ? Visibility.Visible : Visibility.Collapsed;
            return contextMenu.Items.Count > 0;
        }

        private static void AddMenuItems(MainWindow mainWindow, ItemCollection items, NMenuItemContainer menu, string viewTag)
        {
            if (menu.Items == null)
            {
                return;
            }
            foreach (NMenuItem item in menu.Items)
            {
                if (item is NMenuSeparator)
                {
                    if (items.Count > 0 && !(items[items.Count - 1] is Separator))
                    {
                        items.Add(new Separator());
                    }
                }
                else if (item is NMenuWithAction || item is NAction)
                {
                    NAction action = item is NAction ? (NAction)item : ((NMenuWithAction)item).Action;
                    if (action == null || !action.IsVisible)
                    {
                        continue;
                    }
                    MenuItem menuItem = new MenuItem();
                    SetupMenuItem(menuItem, action, true, action.IsSelected != null);
                    menuItem.Name = GetWidgetName(action, menu.FullName, item);
                    string menuContext = menu.FullName;
                    menuItem.Click += (s, e) =>
                    {
                        RunAction(mainWindow, action.Tag, action.ViewTag ?? viewTag, action.Context, action.WidgetPathTag, menuContext,
                            action.IsBlocking, GetArguments(mainWindow, action), false, false, null);
                        e.Handled = true;
                    };
                    items.Add(menuItem);
                }
                else if (item is NMenuSection)
                {
                    NMenuSection section = (NMenuSection)item;
                    if (!section.IsVisible)
                    {
                        continue;
                    }
                    if (items.Count > 0 && !(items[items.Count - 1] is Separator))
                    {
                        items.Add(new Separator());
                    }
                    AddMenuItems(mainWindow, items, section, viewTag);
                    items.Add(new Separator());
                }
                else if (item is NMenu)
                {
                    NMenu submenu = (NMenu)item;
                    if (!submenu.IsVisible)
                    {
                        continue;
                    }
                    MenuItem menuItem = new MenuItem();
                    menuItem.Header = submenu.Text;
                    menuItem.IsEnabled = submenu.IsEnabled;
                    menuItem.Name = GetWidgetName(submenu.FullName);
                    if (submenu.Icon != null)
                    {
                        menuItem.Icon = GetDisablableImage(submenu.Icon, false);
                    }
                    AddMenuItems(mainWindow, menuItem.Items, submenu, viewTag);
                    items.Add(menuItem);
                }
            }
        }

        /// <summary>
        /// Text, state, icon (when showIcon), check mark (when checkable), accelerator and tooltip
        /// of a menu item from its action.
        /// </summary>
        public static void SetupMenuItem(MenuItem menuItem, NAction action, bool showIcon, bool checkable)
        {
            menuItem.Header = action.Text;
            menuItem.IsEnabled = action.IsEnabled;
            menuItem.Visibility = action.IsVisible ? Visibility.Visible : Visibility.Collapsed;
            if (showIcon && action.Icon != null)
            {
                menuItem.Icon = GetDisablableImage(action.Icon, false);
            }
            if (checkable)
            {
                menuItem.IsCheckable = true;
                menuItem.IsChecked = action.IsSelected == true;
            }
            if (action.AcceleratorDescription != null)
            {
                menuItem.InputGestureText = action.AcceleratorDescription;
            }
            if (action.Tooltip != null)
            {
                menuItem.ToolTip = action.Tooltip;
            }
        }

        #endregion

        #region images

        /// <summary>
        /// The image of the icon name (the first, when the value lists several for an animation)
        /// from the icon folder; null when there is none.
        /// </summary>
        public static BitmapImage GetImageSource(string name)
        {
            return GetImageSource(name, 0);
        }

        /// <summary>
        /// As GetImageSource(name), decoded at the given pixel width (0: the file's own).
        /// </summary>
        public static BitmapImage GetImageSource(string name, int size)
        {
            if (name == null)
            {
                return null;
            }
            string first = name.Split(',')[0].Trim();
            if (first.Length == 0)
            {
                return null;
            }
            string file = Path.IsPathRooted(first) ? first : Path.Combine(SystemUtil.GetIconsRoot(), first);
            if (!File.Exists(file))
            {
                return null;
            }
            try
            {
                BitmapImage image = new BitmapImage();
                image.BeginInit();
                image.CacheOption = BitmapCacheOption.OnLoad;
                image.UriSource = new Uri(Path.GetFullPath(file));
                if (size > 0)
                {
                    image.DecodePixelWidth = size;
                }
                image.EndInit();
                image.Freeze();
                return image;
            }
            catch (Exception e)
            {
                Rennetor.Logging.Logger.Log("Could not load image " + file + ": " + e.Message);
                return null;
            }
        }

        public static BitmapImage GetImageSource(NIcon icon)
        {
            return icon == null ? null : GetImageSource(icon.Name);
        }

        public static BitmapImage GetImageSource(NIcon icon, int size)
        {
            return icon == null ? null : GetImageSource(icon.Name, size);
        }

        public static BitmapImage GetSmallImageSource(NIcon icon)
        {
            return GetImageSource(icon, 16);
        }

        public static BitmapImage GetSmallImageSource(string name)
        {
            return GetImageSource(name, 16);
        }

        public static BitmapImage GetLargeImageSource(NIcon icon)
        {
            return GetImageSource(icon, 32);
        }

        public static BitmapImage GetLargeImageSource(string name)
        {
            return GetImageSource(name, 32);
        }

        /// <summary>
        /// An image control of the icon name.
        /// </summary>
        public static Image GetImage(string name)
        {
            Image image = new Image();
            image.Source = GetImageSource(name);
            image.Stretch = Stretch.None;
            return image;
        }

        /// <summary>
        /// An image control that shows faded while it (or its button) is disabled; large takes the
        /// 32-pixel image, else the 16-pixel one.
        /// </summary>
        public static Image GetDisablableImage(NIcon icon, bool large)
        {
            return GetDisablableImage(icon == null ? null : icon.Name, large);
        }

        public static Image GetDisablableImage(string name)
        {
            return GetDisablableImage(name, false);
        }

        public static Image GetDisablableImage(string name, bool large)
        {
            Image image = new Image();
            image.Source = GetImageSource(name, large ? 32 : 16);
            image.Stretch = Stretch.None;
            image.IsEnabledChanged += (s, e) => image.Opacity = image.IsEnabled ? 1.0 : 0.4;
            return image;
        }

        public static ImageSource GetSmallLogo()
        {
            return GetImageSource("rennetor_small.png");
        }

        public static ImageSource SystemError
        {
            get { return FromSystemIcon(System.Drawing.SystemIcons.Error); }
        }

        public static ImageSource SystemInformation
        {
            get { return FromSystemIcon(System.Drawing.SystemIcons.Information); }
        }

        public static ImageSource SystemQuestion
        {
            get { return FromSystemIcon(System.Drawing.SystemIcons.Question); }
        }

        public static ImageSource SystemWarning
        {
            get { return FromSystemIcon(System.Drawing.SystemIcons.Warning); }
        }

        private static ImageSource FromSystemIcon(System.Drawing.Icon icon)
        {
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        /// <summary>
        /// Lays the image over the background colour: a visual brush of a grid in that colour
        /// holding the image, placed (or stretched) by the two modes.
        /// </summary>
        public static void ApplyBgImageBrush(Panel panel, string bgImage, Brush background, BgImageHorizontalMode horMode, BgImageVerticalMode verMode)
        {
            panel.Background = CreateBgImageBrush(bgImage, background, horMode, verMode);
        }

        public static void ApplyBgImageBrush(Control control, string bgImage, Brush background, BgImageHorizontalMode horMode, BgImageVerticalMode verMode)
        {
            control.Background = CreateBgImageBrush(bgImage, background, horMode, verMode);
        }

        private static Brush CreateBgImageBrush(string bgImage, Brush background, BgImageHorizontalMode horMode, BgImageVerticalMode verMode)
        {
            Image image = new Image();
            image.Source = GetImageSource(bgImage);
            image.Stretch = Stretch.None;
            switch (horMode)
            {
                case BgImageHorizontalMode.LEFT: image.HorizontalAlignment = HorizontalAlignment.Left; break;
                case BgImageHorizontalMode.RIGHT: image.HorizontalAlignment = HorizontalAlignment.Right; break;
                case BgImageHorizontalMode.FILL: image.HorizontalAlignment = HorizontalAlignment.Stretch; break;
                default: image.HorizontalAlignment = HorizontalAlignment.Center; break;
            }
            switch (verMode)
            {
                case BgImageVerticalMode.TOP: image.VerticalAlignment = VerticalAlignment.Top; break;
                case BgImageVerticalMode.BOTTOM: image.VerticalAlignment = VerticalAlignment.Bottom; break;
                case BgImageVerticalMode.FILL: image.VerticalAlignment = VerticalAlignment.Stretch; break;
                default: image.VerticalAlignment = VerticalAlignment.Center; break;
            }
            if (horMode == BgImageHorizontalMode.FILL && verMode == BgImageVerticalMode.FILL)
            {
                image.Stretch = Stretch.Fill;
            }
            else if (horMode == BgImageHorizontalMode.FILL || verMode == BgImageVerticalMode.FILL)
            {
                image.Stretch = Stretch.Uniform;
            }
            Grid grid = new Grid();
            grid.Background = background;
            grid.Children.Add(image);
            VisualBrush brush = new VisualBrush(grid);
            brush.Stretch = Stretch.None;
            brush.AlignmentX = AlignmentX.Left;
            brush.AlignmentY = AlignmentY.Top;
            return brush;
        }

        #endregion

        #region trees

        public static Window GetParentWindow(DependencyObject element)
        {
            return element == null ? null : Window.GetWindow(element);
        }

        /// <summary>
        /// The nearest element of the type above the element (itself included), by the visual
        /// tree and, where that ends, the logical tree.
        /// </summary>
        public static T GetParentOfType<T>(DependencyObject element) where T : DependencyObject
        {
            while (element != null)
            {
                if (element is T)
                {
                    return (T)element;
                }
                DependencyObject parent = (element is Visual || element is System.Windows.Media.Media3D.Visual3D) ? VisualTreeHelper.GetParent(element) : null;
                element = parent ?? LogicalTreeHelper.GetParent(element);
            }
            return null;
        }

        public static IEnumerable<T> GetAllVisualChildrenOfType<T>(DependencyObject root) where T : DependencyObject
        {
            List<T> result = new List<T>();
            CollectVisualChildren(root, result);
            return result;
        }

        private static void CollectVisualChildren<T>(DependencyObject element, List<T> result) where T : DependencyObject
        {
            if (element == null)
            {
                return;
            }
            int count = VisualTreeHelper.GetChildrenCount(element);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if (child is T)
                {
                    result.Add((T)child);
                }
                CollectVisualChildren(child, result);
            }
        }

        public static bool IsVisualChildOf(DependencyObject element, DependencyObject ancestor)
        {
            while (element != null)
            {
                if (element == ancestor)
                {
                    return true;
                }
                element = (element is Visual) ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return false;
        }

        /// <summary>
        /// Whether the element belongs to the control's template (or lies below something that
        /// does).
        /// </summary>
        public static bool IsTemplatedChildOf(DependencyObject element, Control control)
        {
            while (element != null)
            {
                FrameworkElement fe = element as FrameworkElement;
                if (fe != null && fe.TemplatedParent == control)
                {
                    return true;
                }
                if (element == control)
                {
                    return false;
                }
                element = (element is Visual) ? VisualTreeHelper.GetParent(element) : LogicalTreeHelper.GetParent(element);
            }
            return false;
        }

        /// <summary>
        /// The element under root (root included) named by the tag, searched in the logical tree.
        /// </summary>
        public static FrameworkElement FindLogicalNode(DependencyObject root, string tag)
        {
            if (root == null || tag == null)
            {
                return null;
            }
            string name = GetWidgetName(tag);
            return FindLogical(root, name, tag);
        }

        private static FrameworkElement FindLogical(DependencyObject element, string name, string tag)
        {
            FrameworkElement fe = element as FrameworkElement;
            if (fe != null && (fe.Name == name || fe.Name == tag))
            {
                return fe;
            }
            foreach (object child in LogicalTreeHelper.GetChildren(element))
            {
                DependencyObject d = child as DependencyObject;
                if (d != null)
                {
                    FrameworkElement found = FindLogical(d, name, tag);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// As FindLogicalNode, in the visual tree.
        /// </summary>
        public static FrameworkElement FindVisualNode(DependencyObject root, string tag)
        {
            if (root == null || tag == null)
            {
                return null;
            }
            string name = GetWidgetName(tag);
            FrameworkElement fe = root as FrameworkElement;
            if (fe != null && (fe.Name == name || fe.Name == tag))
            {
                return fe;
            }
            int count = VisualTreeHelper.GetChildrenCount(root);
            for (int i = 0; i < count; i++)
            {
                FrameworkElement found = FindVisualNode(VisualTreeHelper.GetChild(root, i), tag);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// The named part of the control's template, or null.
        /// </summary>
        public static object GetChildControl(Control control, string partName)
        {
            if (control == null || control.Template == null)
            {
                return null;
            }
            control.ApplyTemplate();
            return control.Template.FindName(partName, control);
        }

        /// <summary>
        /// Lets go of the web browsers under the grid (they hold native windows).
        /// </summary>
        public static void DisposeWebBrowsers(Grid grid)
        {
            if (grid == null)
            {
                return;
            }
            List<WebBrowser> browsers = new List<WebBrowser>();
            CollectLogical(grid, browsers);
            foreach (WebBrowser browser in browsers)
            {
                browser.Dispose();
            }
        }

        private static void CollectLogical<T>(DependencyObject element, List<T> result) where T : DependencyObject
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
                    result.Add((T)d);
                }
                CollectLogical(d, result);
            }
        }

        /// <summary>
        /// Makes the focused control act as if it lost the focus, so that a pending edit is sent;
        /// with restoreFocus it then acts as focused again.
        /// </summary>
        public static void TriggerFocusLost(IInputElement control, bool restoreFocus)
        {
            UIElement element = control as UIElement;
            if (element == null)
            {
                return;
            }
            element.RaiseEvent(new RoutedEventArgs(UIElement.LostFocusEvent, element));
            if (restoreFocus)
            {
                element.RaiseEvent(new RoutedEventArgs(UIElement.GotFocusEvent, element));
            }
        }

        #endregion
    }
}
