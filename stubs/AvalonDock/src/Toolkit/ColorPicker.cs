// Stand-in for the WPF toolkit's colour picker (namespace Xceed.Wpf.Toolkit): a plain WPF control
// holding the selected colour (telling of its change) and its list of recent colours, and the colour
// item of its lists. Only what the desktop client (009) calls; it draws no picker.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class ColorPicker : Control
    {
        private Color selectedColor;

        public Color SelectedColor
        {
            get { return selectedColor; }
            set
            {
                Color old = selectedColor;
                selectedColor = value;
                if (old != value && SelectedColorChanged != null)
                {
                    SelectedColorChanged(this, new RoutedPropertyChangedEventArgs<Color>(old, value));
                }
            }
        }

        public event RoutedPropertyChangedEventHandler<Color> SelectedColorChanged;

        public ObservableCollection<ColorItem> RecentColors { get; set; }
    }

    /// <summary>A colour, as the picker lists it.</summary>
    public class ColorItem
    {
        public ColorItem(Color color, string name)
        {
            Color = color;
        }

        public Color Color { get; set; }
    }
}
