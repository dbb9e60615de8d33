/*
 * Header click event arguments plus attached properties that decide when a TextBlock's tooltip may
 * open. Setting IsCustomized to true hooks ToolTipOpening. That handler suppresses empty string
 * tooltips and lets a column's tooltip through when the row model marks that column as a user
 * tooltip. Otherwise, for trimmed text, it shows the tooltip only when the measured text is wider
 * than the available space. TableColumnIndex tells the handler which entry of the row data to
 * check, and the default of -1 means none.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Threading;

namespace IxteTia.Controls
{
    /// <summary>
    /// Carries the index of the clicked column header.
    /// </summary>
    public class TableColumnHeaderClickEventArgs : EventArgs {
        public int Column { get; private set; }
        public TableColumnHeaderClickEventArgs(int column) { this.Column = column; }
    }

    /// Custom Dependency Property to fix WPF readonly running tooltip problem with TextBlock
    public static class ToolTipBehavior {
        // Using a DependencyProperty as the backing store for TableColumnIndex.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TableColumnIndexProperty =
            DependencyProperty.RegisterAttached("TableColumnIndex", typeof(int), typeof(ToolTipBehavior), new PropertyMetadata(-1));
        public static int GetTableColumnIndex(DependencyObject DependencyObject) {
            return (int)DependencyObject.GetValue(TableColumnIndexProperty);
        }
        public static void SetTableColumnIndex(DependencyObject DependencyObject, int value) {
            DependencyObject.SetValue(TableColumnIndexProperty, value);
        }

        // Using a DependencyProperty as the backing store for IsCustomized.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty IsCustomizedProperty =
            DependencyProperty.RegisterAttached("IsCustomized", typeof(bool), typeof(ToolTipBehavior), new UIPropertyMetadata(false, OnIsCustomizedChanged));
        public static bool GetIsCustomized(DependencyObject DependencyObject) {
            return (bool)DependencyObject.GetValue(IsCustomizedProperty);
        }
        public static void SetIsCustomized(DependencyObject DependencyObject, bool value) {
            DependencyObject.SetValue(IsCustomizedProperty, value);
        }

        // Utils
        private static void OnIsCustomizedChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e) {
            // Only TextBlocks are hooked; on other elements the property has no effect.
            TextBlock textBlock = obj as TextBlock;
            if (textBlock == null) return;
            if (!(e.NewValue is bool)) return;
            // True subscribes and false unsubscribes; WPF calls this callback only when the value
            // actually changes, so repeated sets do not add duplicate handlers.
            if ((bool)e.NewValue) {
                textBlock.ToolTipOpening += OnToolTipOpening;
            } else {
                textBlock.ToolTipOpening -= OnToolTipOpening;
            }
        }
        private static void OnToolTipOpening(object sender, ToolTipEventArgs e) {

            // filter empty tootip
            if (FilterEmptyTooltip(sender, e)) return;
            
            // trim
            TextBlock textBlock = sender as TextBlock;
            if (textBlock != null) {
                var rowModel = textBlock.DataContext as TableRowModel;
                var index = GetTableColumnIndex(textBlock);
                // The index is range-checked against the row data before use; a user tooltip
                // always opens, whether or not the text is trimmed.
                if (rowModel != null && index != -1 && index < rowModel.Data.Count && rowModel.Data[index].IsUserToolTip) {
                    return;
                }
                // Text that is never trimmed keeps the default tooltip behaviour.
                if (textBlock.TextTrimming != TextTrimming.None) {
                    // Setting Handled cancels the opening, so the tooltip appears only when the
                    // text is cut off.
                    e.Handled = !IsTextTrimmed(textBlock);
                }
            }
        }

        private static bool FilterEmptyTooltip(object sender, ToolTipEventArgs e) {
            FrameworkElement element = sender as FrameworkElement;
            // Only an empty string is filtered; a null or non-string tooltip passes through.
            if (element != null && element.ToolTip is String && (element.ToolTip as String).Length == 0) {
                e.Handled = true;
            }
            // Also returns true if an earlier handler already set Handled, which skips the
            // trimming check.
            return e.Handled;
        }

        private static bool IsTextTrimmed(TextBlock textBlock) {
            // The text is measured with the TextBlock's own font settings, so its width matches
            // the rendered text.
            Typeface typeface = new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch);
            FormattedText formattedText = new FormattedText(textBlock.Text,
                                                            Thread.CurrentThread.CurrentCulture,
                                                            textBlock.FlowDirection,
                                                            typeface,
                                                            textBlock.FontSize,
                                                            textBlock.Foreground);

            // Example: text measuring 120 in a block with ActualWidth 110 and padding of 5 on each
            // side gives 120 > 100, so it counts as trimmed.
            return (formattedText.Width > textBlock.ActualWidth - textBlock.Padding.Left - textBlock.Padding.Right);
        }
    }
}
