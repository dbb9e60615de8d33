using System.Linq;
using System.Windows.Input;
using IxteTia.Bridge;

namespace IxteTia.Controls
{
    /// <summary>
    /// Sends the presses and releases of the keys a widget listens to (by the server's key codes)
    /// to the server; the consumed keys are handled here and go no further.
    /// </summary>
    public class KeyStrokeEventHandler
    {
        private readonly int[] keys;
        private readonly int[] consumedKeys;
        private readonly string tag;
        private readonly string viewTag;
        private readonly MainWindow mainWindow;

        public KeyStrokeEventHandler(int[] keys, int[] consumedKeys, string tag, string viewTag, MainWindow mainWindow)
        {
            this.keys = keys ?? new int[0];
            this.consumedKeys = consumedKeys ?? new int[0];
            this.tag = tag;
            this.viewTag = viewTag;
            this.mainWindow = mainWindow;
        }

        /// <summary>
        /// The server's code of a key: Enter is 10, other keys their virtual key code.
        /// </summary>
        public static int GetKeyCode(Key key)
        {
            if (key == Key.Return)
            {
                return 10;
            }
            return KeyInterop.VirtualKeyFromKey(key);
        }

        public void HandleKeyDown(object sender, KeyEventArgs e)
        {
            Handle(e, true);
        }

        public void HandleKeyUp(object sender, KeyEventArgs e)
        {
            Handle(e, false);
        }

        private void Handle(KeyEventArgs e, bool pressed)
        {
            int code = GetKeyCode(e.Key == Key.System ? e.SystemKey : e.Key);
            if (!keys.Contains(code))
            {
                return;
            }
            mainWindow.CommandManager.Run(new WidgetKeyCommand(mainWindow, tag, viewTag, code, pressed));
            if (consumedKeys.Contains(code))
            {
                e.Handled = true;
            }
        }
    }
}
