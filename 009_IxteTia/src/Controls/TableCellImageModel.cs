using System.Windows.Media;

namespace IxteTia.Controls
{
    /// <summary>
    /// A cell of an image column: the image of an icon name.
    /// </summary>
    public class TableCellImageModel : TableCellModel
    {
        public TableCellImageModel(string iconName)
        {
            Image = WidgetUtil.GetSmallImageSource(iconName);
        }

        public ImageSource Image { get; private set; }
    }
}
