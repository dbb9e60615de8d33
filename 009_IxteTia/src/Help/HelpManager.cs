using System.Windows;
using System.Windows.Input;
using MineLia;
using IxteTia.Bridge;
using IxteTia.ControlsImpl;

namespace IxteTia.Help
{
    /// <summary>
    /// The context help of one main window. Controls carry a help key (SetHelpKey); a help request
    /// sends the key of the focused control, or of its nearest parent that has one, as the
    /// documentation marker.
    /// </summary>
    public class HelpManager
    {
        public static readonly DependencyProperty HelpKeyProperty =
            DependencyProperty.RegisterAttached("HelpKey", typeof(string), typeof(HelpManager), new PropertyMetadata(null));

        private readonly MainWindow mainWindow;

        public HelpManager(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
        }

        /// <summary>
        /// True while the window's help view is shown (set by the view as it shows and hides).
        /// </summary>
        public bool IsShowingHelpView { get; set; }

        public static void SetHelpKey(DependencyObject control, string helpKey)
        {
            control.SetValue(HelpKeyProperty, helpKey);
        }

        public static string GetHelpKey(DependencyObject control)
        {
            return (string)control.GetValue(HelpKeyProperty);
        }

        /// <summary>
        /// The help the user asks for (F1, the help button): always brought up to date.
        /// </summary>
        public void GetContextHelp(bool refreshOnly)
        {
            Run(refreshOnly, false, FocusedHelpKey(), null, true);
        }

        public void GetContextHelp(bool refreshOnly, bool focusChanged, string docMarker, string synchWithHelpInThisWindow)
        {
            Run(refreshOnly, focusChanged, docMarker, synchWithHelpInThisWindow, false);
        }

        /// <summary>
        /// The shown help follows the focus.
        /// </summary>
        public void UpdateContextHelpOnFocusChange()
        {
            Run(false, true, FocusedHelpKey(), null, false);
        }

        /// <summary>
        /// The help view shown in the perspective; nothing asks for it again.
        /// </summary>
        public void AddHelpView(PerspectiveUtil.PerspectiveType perspective, DesktopView helpView)
        {
        }

        private void Run(bool refreshOnly, bool focusChanged, string docMarker, string synchWithHelpInThisWindow, bool forceUpdate)
        {
            GUIContext context = mainWindow.ViewManager != null ? mainWindow.ViewManager.GUIContext : GUIContext.Desktop;
            mainWindow.CommandManager.Run(new GetContextHelpCommand(mainWindow, context, docMarker, forceUpdate, refreshOnly, focusChanged, synchWithHelpInThisWindow));
        }

        private static string FocusedHelpKey()
        {
            DependencyObject element = Keyboard.FocusedElement as DependencyObject;
            while (element != null)
            {
                string key = GetHelpKey(element);
                if (key != null)
                {
                    return key;
                }
                DependencyObject parent = LogicalTreeHelper.GetParent(element);
                if (parent == null && element is FrameworkElement)
                {
                    parent = ((FrameworkElement)element).TemplatedParent;
                }
                element = parent;
            }
            return null;
        }
    }
}
