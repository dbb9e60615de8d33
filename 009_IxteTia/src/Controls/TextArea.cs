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
        private readonly Thumb resizer;

        public TextArea()
        {
            TextAreaBox = new TextBox();
            TextAreaBox.AcceptsReturn = true;
            TextAreaBox.AcceptsTab = false;
            resizer = Resizable(this, TextAreaBox);
            Focusable = false;
        }

        /// <summary>
        /// Shows the box in the area with a grip at its lower right corner (hidden until the area
        /// is made resizable) that resizes the area, no smaller than its minimum size.
        /// </summary>
        internal static Thumb Resizable(ContentControl area, Control box)
        {
            var grid = new Grid();
            var resizer = new Thumb();
            grid.Children.Add(box);
            resizer.Width = 8;
            resizer.Height = 8;
            resizer.Cursor = System.Windows.Input.Cursors.SizeNWSE;
            resizer.HorizontalAlignment = HorizontalAlignment.Right;
            resizer.VerticalAlignment = VerticalAlignment.Bottom;
            resizer.Visibility = Visibility.Collapsed;
            resizer.DragDelta += (s, e) =>
            {
                area.Width = System.Math.Max(area.MinWidth, (double.IsNaN(area.Width) ? area.ActualWidth : area.Width) + e.HorizontalChange);
                area.Height = System.Math.Max(area.MinHeight, (double.IsNaN(area.Height) ? area.ActualHeight : area.Height) + e.VerticalChange);
            };
            grid.Children.Add(resizer);
            area.Content = grid;
            return resizer;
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
