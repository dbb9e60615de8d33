/*
 * Builds a DockPanel holding a TextBlock docked left and a one-unit-high Rectangle that fills the
 * rest of the width, both centred vertically, and makes it the control's content.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace IxteTia.Controls
{
    /// <summary>
    /// A horizontal line across a form, with an optional text at its start.
    /// </summary>
    public class Divider : ContentControl
    {
        private readonly TextBlock textBlock = new TextBlock();

        public Divider()
        {
            DockPanel panel = new DockPanel();
            textBlock.Margin = new Thickness(0, 0, 4, 0);
            textBlock.VerticalAlignment = VerticalAlignment.Center;
            DockPanel.SetDock(textBlock, Dock.Left);
            panel.Children.Add(textBlock);
            Rectangle line = new Rectangle();
            line.Height = 1;
            line.Fill = SystemColors.ActiveBorderBrush;
            line.VerticalAlignment = VerticalAlignment.Center;
            panel.Children.Add(line);
            Content = panel;
            // Not focusable, so keyboard focus navigation passes over it.
            Focusable = false;
            // Runs the setter so the empty text starts collapsed and the line spans the full
            // width.
            Text = null;
        }

        public string Text
        {
            get { return textBlock.Text; }
            set
            {
                // Null is stored as an empty string; null and empty both collapse the text block,
                // so its 4-unit right margin leaves no gap before the line.
                textBlock.Text = value ?? "";
                textBlock.Visibility = string.IsNullOrEmpty(value) ? Visibility.Collapsed : Visibility.Visible;
            }
        }
    }
}
