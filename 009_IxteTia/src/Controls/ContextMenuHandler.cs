using System.Windows;
using System.Windows.Controls;
using Rennetor.NData;
using IxteTia.Bridge;

namespace IxteTia.Controls
{
    /// <summary>
    /// Fills a widget's context menu from the server when it opens: the menu is asked for with the
    /// widget's path tag (its Tag, a WidgetPath, or the tag itself on a canvas) and view tag, which
    /// its actions are run with, and shown only when the server gives one. While the menu is open
    /// the window's keyboard shortcuts are off.
    /// </summary>
    public class ContextMenuHandler
    {
        private readonly MainWindow mainWindow;
        private readonly FrameworkElement control;

        public ContextMenuHandler(MainWindow mainWindow, FrameworkElement control)
        {
            this.mainWindow = mainWindow;
            this.control = control;
        }

        public void WidgetContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            string pathTag = control.Tag is WidgetPath ? ((WidgetPath)control.Tag).PathTag : control.Tag as string;
            if (pathTag == null || control.ContextMenu == null)
            {
                e.Handled = true;
                return;
            }
            string viewTag = control.Tag is WidgetPath ? ((WidgetPath)control.Tag).ViewTag : null;
            CommandAnswer answer = mainWindow.CommandManager.RunAndWait(new GetContextMenuCommand(mainWindow, pathTag, control.Name, viewTag));
            if (answer == null || answer.Menu == null || !WidgetUtil.GetContextMenu(mainWindow, control.ContextMenu, answer.Menu, viewTag))
            {
                e.Handled = true;
            }
        }

        public void WidgetContextMenuVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            mainWindow.BlockKeyboardShortcuts = (bool)e.NewValue;
        }
    }
}
