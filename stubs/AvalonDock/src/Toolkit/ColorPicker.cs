// Stand-in for the WPF toolkit's colour picker (namespace Xceed.Wpf.Toolkit): a plain WPF control
// holding the selected colour, and the colour item of its lists. Only what the desktop client (009)
// calls; it draws no picker.
using System.Windows.Controls;
using System.Windows.Media;

namespace Xceed.Wpf.Toolkit
{
    public class ColorPicker : Control
    {
        public Color SelectedColor { get; set; }
    }

    /// <summary>A colour, as the picker lists it.</summary>
    public class ColorItem
    {
        public Color Color { get; set; }
    }
}
