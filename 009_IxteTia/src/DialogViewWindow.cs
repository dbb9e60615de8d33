using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxteTia.Bridge;
using IxteTia.Controls;

namespace IxteTia
{
    /// <summary>
    /// The window of a server dialog view (BridgeDialogViewManager): the view's widgets go into
    /// ViewPanel. A modal one is shown as a dialog of the main window, a fake-modal or non-modal
    /// one as a plain window. A dialog under a newer fake-modal one is blocked (it cannot be used
    /// or closed) until that one goes. On its first showing the server gets the view-shown
    /// command when the view asks for it, and the default widget gets the focus.
    /// </summary>
    public class DialogViewWindow : Window
    {
        private readonly MainWindow mainWindow;
        private readonly bool runPostShow;
        private readonly bool runPostShowBlocking;
        private bool postShowDone;

        public DialogViewWindow(MainWindow mainWindow, string viewTag, string viewContainer, bool showAsWindow, string documentation, bool runPostShow, bool runPostShowBlocking)
        {
            this.mainWindow = mainWindow;
            ViewTag = viewTag;
            this.runPostShow = runPostShow;
            this.runPostShowBlocking = runPostShowBlocking;

            SizeToContent = SizeToContent.WidthAndHeight;
            ResizeMode = ResizeMode.NoResize;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            ShowInTaskbar = showAsWindow;
            ViewPanel = new Grid { Margin = new Thickness(8) };
            Content = ViewPanel;

            ContentRendered += (s, e) => OnFirstShown();
            Closed += (s, e) => IsClosed = true;
            KeyDown += (s, e) => mainWindow.MainView.HandleDialogKeypress(s, e);
        }

        public string ViewTag { get; private set; }

        /// <summary>
        /// The path tag of the widget that gets the focus when the dialog first shows; null for
        /// none.
        /// </summary>
        public string DefaultFocusedWidget { get; set; }

        public Grid ViewPanel { get; private set; }

        public bool IsClosed { get; private set; }

        public bool IsFakeModal { get; set; }

        public bool IsBlocked { get; private set; }

        /// <summary>
        /// True while a newer fake-modal dialog is open above this one.
        /// </summary>
        public bool FakeModalBlocked { get; private set; }

        /// <summary>
        /// Shows the window without blocking the caller: as a free window for a non-modal view,
        /// owned by the main window for a fake-modal one.
        /// </summary>
        public void ShowDialogAsWindow(bool asWindow)
        {
            if (!asWindow && Owner == null && mainWindow.MainView.GetOwner().IsVisible)
            {
                Owner = mainWindow.MainView.GetOwner();
            }
            Show();
        }

        /// <summary>
        /// Shows the window as a modal dialog of the main window; returns when it closes.
        /// </summary>
        public void ShowDialogViewWindow()
        {
            mainWindow.MainView.ShowDialog(this);
        }

        public void CloseDialogViewWindow()
        {
            if (!IsClosed)
            {
                FakeModalBlocked = false;
                Close();
            }
        }

        /// <summary>
        /// Blocks or unblocks the dialog's widgets while the main window is blocked.
        /// </summary>
        public void Block(bool block)
        {
            IsBlocked = block;
            ViewPanel.IsHitTestVisible = !block && !FakeModalBlocked;
        }

        public void EngageFakeModalBlock()
        {
            FakeModalBlocked = true;
            ViewPanel.IsEnabled = false;
            ViewPanel.IsHitTestVisible = false;
        }

        public void DisengageFakeModalBlock()
        {
            FakeModalBlocked = false;
            ViewPanel.IsEnabled = true;
            ViewPanel.IsHitTestVisible = !IsBlocked;
        }

        /// <summary>
        /// Lets the focused widget send its pending value, as leaving it would.
        /// </summary>
        public void TriggerFocusLost()
        {
            Control focused = FocusManager.GetFocusedElement(this) as Control;
            if (focused != null)
            {
                WidgetUtil.TriggerFocusLost(focused, false);
            }
        }

        private void OnFirstShown()
        {
            if (postShowDone)
            {
                return;
            }
            postShowDone = true;
            if (DefaultFocusedWidget != null)
            {
                FrameworkElement widget = WidgetUtil.FindLogicalNode(ViewPanel, DefaultFocusedWidget);
                if (widget != null)
                {
                    mainWindow.SetFocus(widget);
                }
            }
            if (runPostShow)
            {
                mainWindow.CommandManager.Run(new ViewShownCommand(mainWindow, ViewTag, runPostShowBlocking));
            }
        }
    }
}
