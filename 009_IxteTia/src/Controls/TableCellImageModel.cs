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
            IconName = iconName;
            Image = WidgetUtil.GetSmallImageSource(iconName);
        }

        public string IconName { get; private set; }

        public ImageSource Image { get; private set; }
    }
}
