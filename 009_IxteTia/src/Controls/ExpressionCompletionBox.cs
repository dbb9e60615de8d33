using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Rennetor.NData;
using IxteTia.Bridge;

namespace IxteTia.Controls
{
    /// <summary>
    /// A text field with expression (or unit) completion: Ctrl+Space or the button beside the field
    /// asks the server for the expressions that fit there and shows them in a tree popup; the one
    /// picked is inserted in place of the word at the caret, and the focus returns to the field.
    /// </summary>
    public class ExpressionCompletionBox : UserControl
    {
        private readonly NWidgetToWpf widgetFactory;
        private readonly Grid grid = new Grid();
        private readonly PushButton completionButton = new PushButton();
        private ExpressionTreePopup popup;
        private string pathTag;
        private string menuName;

        public ExpressionCompletionBox(NWidgetToWpf widgetFactory)
        {
            this.widgetFactory = widgetFactory;
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            completionButton.Content = "...";
            completionButton.Focusable = false;
            completionButton.ReturnAfterCompletion = true;
            completionButton.Padding = new Thickness(2, 0, 2, 0);
            Grid.SetColumn(completionButton, 1);
            grid.Children.Add(completionButton);
            completionButton.Click += (s, e) => ShowCompletion();
            Content = grid;
        }

        /// <summary>
        /// The field being completed.
        /// </summary>
        public TextBox ExpressionEdit { get; private set; }

        /// <summary>
        /// Takes the field in (it must not be in a panel yet); pathTag names the field to the
        /// server, name the menu of completions.
        /// </summary>
        public void AttachTextBox(TextBox textBox, string pathTag, NTextField.ExpressionCompletionType completionType, string name)
        {
            FrameworkElement outer = textBox;
            // A field that sits in a wrapper (a non-growing box) comes in with it.
            while (outer.Parent is FrameworkElement && !(outer.Parent is Panel))
            {
                outer = (FrameworkElement)outer.Parent;
            }
            ExpressionEdit = textBox;
            this.pathTag = pathTag;
            this.menuName = name;
            Grid.SetColumn(outer, 0);
            grid.Children.Add(outer);
            textBox.PreviewKeyDown += (s, e) =>
            {
                if (e.Key == Key.Space && (Keyboard.Modifiers & ModifierKeys.Control) != 0)
                {
                    e.Handled = true;
                    ShowCompletion();
                }
            };
        }

        /// <summary>
        /// The field that gets the focus back (and the text) when the popup closes.
        /// </summary>
        public void SetReturnAddress(FrameworkElement returnAddress)
        {
            completionButton.ReturnAddress = returnAddress;
            if (popup != null)
            {
                popup.SetReturnAddress(returnAddress);
            }
        }

        private void ShowCompletion()
        {
            MainWindow mainWindow = widgetFactory.GetMainWindow();
            CommandAnswer answer = mainWindow.CommandManager.RunAndWait(new GetContextMenuCommand(mainWindow, pathTag, menuName, widgetFactory.viewTag));
            if (answer == null || answer.Menu == null)
            {
                return;
            }
            if (popup == null)
            {
                popup = new ExpressionTreePopup(widgetFactory);
                Grid.SetColumnSpan(popup, 2);
                grid.Children.Add(popup);
            }
            popup.SetReturnAddress(ExpressionEdit);
            popup.ShowExpressionTreePopup(answer.Menu);
        }

        /// <summary>
        /// Selects the word at the caret (letters, digits, underscores and dots), which the
        /// expression picked then replaces.
        /// </summary>
        public void SelectReplacePart()
        {
            if (ExpressionEdit == null)
            {
                return;
            }
            string text = ExpressionEdit.Text ?? "";
            int caret = ExpressionEdit.SelectionLength > 0 ? ExpressionEdit.SelectionStart : ExpressionEdit.CaretIndex;
            int start = caret;
            while (start > 0 && IsWordChar(text[start - 1]))
            {
                start--;
            }
            int end = caret;
            while (end < text.Length && IsWordChar(text[end]))
            {
                end++;
            }
            ExpressionEdit.Select(start, end - start);
        }

        private static bool IsWordChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_' || c == '.';
        }
    }
}
