using System.Globalization;
using System.Windows.Controls;
using System.Windows.Input;

namespace IxteTia.CommandManager
{
    /// <summary>
    /// A text field that takes a keyboard shortcut: a key pressed in it, with its modifiers,
    /// becomes its text (for example "Ctrl+Shift+K") instead of being typed. Backspace or Delete
    /// alone clears it; Tab still moves the focus.
    /// </summary>
    public class ShortcutTextField : TextBox
    {
        public ShortcutTextField()
        {
            IsReadOnlyCaretVisible = true;
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            Key key = e.Key == Key.System ? e.SystemKey : e.Key;
            if (key == Key.Tab && Keyboard.Modifiers == ModifierKeys.None)
            {
                base.OnPreviewKeyDown(e);
                return;
            }
            e.Handled = true;
            if (key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftAlt || key == Key.RightAlt
                || key == Key.LeftShift || key == Key.RightShift || key == Key.LWin || key == Key.RWin)
            {
                return;
            }
            if ((key == Key.Back || key == Key.Delete) && Keyboard.Modifiers == ModifierKeys.None)
            {
                Text = "";
                return;
            }
            Text = ToText(key, Keyboard.Modifiers);
            CaretIndex = Text.Length;
        }

        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            e.Handled = true;
        }

        internal static string ToText(Key key, ModifierKeys modifiers)
        {
            string text = "";
            if ((modifiers & ModifierKeys.Control) != 0) text += "Ctrl+";
            if ((modifiers & ModifierKeys.Alt) != 0) text += "Alt+";
            if ((modifiers & ModifierKeys.Shift) != 0) text += "Shift+";
            return text + new KeyConverter().ConvertToString(null, CultureInfo.InvariantCulture, key);
        }
    }
}
