using System.Windows;
using System.Windows.Controls;

namespace IxteTia.Controls
{
    /// <summary>
    /// A panel in a frame without a title; PanelBorder's child is the panel (or the scroll viewer
    /// around it).
    /// </summary>
    public class UntitledBorderPanel : ContentControl
    {
        public UntitledBorderPanel()
        {
            PanelBorder = new Border();
            PanelBorder.BorderThickness = new Thickness(1);
            PanelBorder.BorderBrush = SystemColors.ActiveBorderBrush;
            PanelBorder.Padding = new Thickness(2);
            Content = PanelBorder;
            Focusable = false;
        }

        public Border PanelBorder { get; private set; }
    }
}
