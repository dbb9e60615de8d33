using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace IxteTia.Controls
{
    /// <summary>
    /// A multi-line text box with an optional grip at its lower right corner to resize it, and the
    /// last value sent to the server.
    /// </summary>
    public class TextArea : ContentControl
    {
        private readonly Grid grid = new Grid();
        private readonly Thumb resizer = new Thumb();

        public TextArea()
        {
            TextAreaBox = new TextBox();
            TextAreaBox.AcceptsReturn = true;
            TextAreaBox.AcceptsTab = false;
            grid.Children.Add(TextAreaBox);
            resizer.Width = 8;
            resizer.Height = 8;
            resizer.Cursor = System.Windows.Input.Cursors.SizeNWSE;
            resizer.HorizontalAlignment = HorizontalAlignment.Right;
            resizer.VerticalAlignment = VerticalAlignment.Bottom;
            resizer.Visibility = Visibility.Collapsed;
            resizer.DragDelta += (s, e) =>
            {
                Width = System.Math.Max(MinWidth, (double.IsNaN(Width) ? ActualWidth : Width) + e.HorizontalChange);
                Height = System.Math.Max(MinHeight, (double.IsNaN(Height) ? ActualHeight : Height) + e.VerticalChange);
            };
            grid.Children.Add(resizer);
            Content = grid;
            Focusable = false;
        }

        public TextBox TextAreaBox { get; private set; }

        /// <summary>
        /// The text last sent to (or set by) the server.
        /// </summary>
        public string PreviousValue { get; set; }

        public int MaxCharacters
        {
            get { return TextAreaBox.MaxLength; }
            set { TextAreaBox.MaxLength = value > 0 ? value : 0; }
        }

        public bool IsReadOnly
        {
            get { return TextAreaBox.IsReadOnly; }
            set { TextAreaBox.IsReadOnly = value; }
        }

        public bool IsResizerVisible
        {
            get { return resizer.Visibility == Visibility.Visible; }
            set { resizer.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        public void ScrollToLastLine()
        {
            TextAreaBox.ScrollToEnd();
        }

        /// <summary>
        /// Inserts the text at the caret (replacing the selection).
        /// </summary>
        public void InsertText(string text)
        {
            int caret = TextAreaBox.SelectionStart;
            TextAreaBox.SelectedText = text ?? "";
            TextAreaBox.CaretIndex = caret + (text ?? "").Length;
        }

        /// <summary>
        /// Puts the two strings around the selection.
        /// </summary>
        public void EncloseText(string before, string after)
        {
            int start = TextAreaBox.SelectionStart;
            string selected = TextAreaBox.SelectedText;
            TextAreaBox.SelectedText = (before ?? "") + selected + (after ?? "");
            TextAreaBox.Select(start + (before ?? "").Length, selected.Length);
        }
    }
}
