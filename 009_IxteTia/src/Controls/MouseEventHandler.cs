/*
 * Turns WPF mouse events into widget mouse commands. Each handler names the event with a fixed
 * string and picks a button number. Send then runs a command for this widget and view tag through
 * the main window's command manager, adding the modifier keys read at the moment of sending.
 */
using System.Windows;
using System.Windows.Input;
using IxteTia.Bridge;

namespace IxteTia.Controls
{
    /// <summary>
    /// Sends the mouse events a widget listens to to the server, by the server's event names,
    /// with the button (or the wheel's delta) and the modifier keys.
    /// </summary>
    public class MouseEventHandler
    {
        private readonly string tag;
        private readonly string viewTag;
        private readonly MainWindow mainWindow;

        public MouseEventHandler(string tag, string viewTag, MainWindow mainWindow)
        {
            this.tag = tag;
            this.viewTag = viewTag;
            this.mainWindow = mainWindow;
        }

        /// <summary>
        /// Left, middle and right become 1, 2 and 3; any other button, such as the extra X buttons,
        /// becomes 0.
        /// </summary>
        private static int GetButton(MouseButton button)
        {
            switch (button)
            {
                case MouseButton.Left: return 1;
                case MouseButton.Middle: return 2;
                case MouseButton.Right: return 3;
                default: return 0;
            }
        }

        /// <summary>
        /// Shift 1, Ctrl 2, Alt 8 (the server's modifier bits).
        /// </summary>
        private static int GetModifiers()
        {
            // Read from the keyboard when the command is built, not from the event args; for
            // example, Ctrl+Shift gives 2 | 1 = 3 and Alt alone gives 8.
            ModifierKeys keys = Keyboard.Modifiers;
            int modifiers = 0;
            if ((keys & ModifierKeys.Shift) != 0) modifiers |= 1;
            if ((keys & ModifierKeys.Control) != 0) modifiers |= 2;
            if ((keys & ModifierKeys.Alt) != 0) modifiers |= 8;
            return modifiers;
        }

        private void Send(string mouseEvent, int button)
        {
            mainWindow.CommandManager.Run(new WidgetMouseCommand(mainWindow, tag, viewTag, mouseEvent, button, GetModifiers()));
        }

        public void HandleMouseDown(object sender, MouseButtonEventArgs e)
        {
            Send("PRESSED", GetButton(e.ChangedButton));
        }

        public void HandleMouseUp(object sender, MouseButtonEventArgs e)
        {
            Send("RELEASED", GetButton(e.ChangedButton));
        }

        public void HandleMouseClick(object sender, MouseButtonEventArgs e)
        {
            Send("CLICKED", GetButton(e.ChangedButton));
        }

        public void HandleMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Send("DOUBLECLICKED", GetButton(e.ChangedButton));
        }

        /// <summary>
        /// The routed-event overload carries no button information and always reports button 1.
        /// </summary>
        public void HandleMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            Send("DOUBLECLICKED", 1);
        }

        /// <summary>
        /// Move, enter and exit carry no button, so 0 is sent.
        /// </summary>
        public void HandleMouseMove(object sender, MouseEventArgs e)
        {
            Send("MOVED", 0);
        }

        /// <summary>
        /// The wheel's signed delta goes in the button slot: positive when the wheel is rolled away
        /// from the user, negative toward them.
        /// </summary>
        public void HandleMouseWheel(object sender, MouseWheelEventArgs e)
        {
            Send("WHEELMOVED", e.Delta);
        }

        public void HandleMouseEnter(object sender, MouseEventArgs e)
        {
            Send("ENTER", 0);
        }

        public void HandleMouseExit(object sender, MouseEventArgs e)
        {
            Send("EXIT", 0);
        }
    }
}
