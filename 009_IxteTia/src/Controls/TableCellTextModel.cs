using System.Windows.Media;

namespace IxteTia.Controls
{
    /// <summary>
    /// A text cell of a table, in the table's colour unless given one.
    /// </summary>
    public class TableCellTextModel : TableCellDataModel
    {
        public TableCellTextModel(TableModel model, string text, bool editable, Brush foreground)
            : base(text, editable)
        {
            Foreground = foreground;
        }
    }
}
