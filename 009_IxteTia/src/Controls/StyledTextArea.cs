using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;

namespace IxteTia.Controls
{
    /// <summary>
    /// A rich text box whose plain text is the bindable Text; the user's edits reach Text when the
    /// box loses the focus. StyleContext names the server's styling of the text.
    /// </summary>
    public class StyledTextArea : UserControl
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(StyledTextArea),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        private readonly Thumb resizer;
        private bool updating;

        public StyledTextArea()
        {
            TextAreaBox = new RichTextBox();
            TextAreaBox.AcceptsReturn = true;
            resizer = TextArea.Resizable(this, TextAreaBox);
            Focusable = false;
            TextAreaBox.LostFocus += (s, e) =>
            {
                string text = GetPlainText();
                if (text != Text)
                {
                    updating = true;
                    try
                    {
                        Text = text;
                    }
                    finally
                    {
                        updating = false;
                    }
                }
            };
        }

        public RichTextBox TextAreaBox { get; private set; }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string StyleContext { get; set; }

        public bool IsResizerVisible
        {
            get { return resizer.Visibility == Visibility.Visible; }
            set { resizer.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            StyledTextArea area = (StyledTextArea)d;
            if (!area.updating)
            {
                area.TextAreaBox.Document = new FlowDocument(new Paragraph(new Run((string)e.NewValue ?? "")));
            }
        }

        private string GetPlainText()
        {
            string text = new TextRange(TextAreaBox.Document.ContentStart, TextAreaBox.Document.ContentEnd).Text;
            // The document ends with a paragraph break that is not part of the text.
            return text.EndsWith("\r\n") ? text.Substring(0, text.Length - 2) : text;
        }

        /// <summary>
        /// Inserts the text at the caret (replacing the selection).
        /// </summary>
        public void InsertText(string text)
        {
            TextAreaBox.Selection.Text = text ?? "";
            TextAreaBox.CaretPosition = TextAreaBox.Selection.End;
        }

        /// <summary>
        /// Puts the two strings around the selection.
        /// </summary>
        public void EncloseText(string before, string after)
        {
            TextAreaBox.Selection.Text = (before ?? "") + TextAreaBox.Selection.Text + (after ?? "");
        }
    }
}
