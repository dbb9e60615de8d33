using System.Collections.ObjectModel;

namespace IxteTia.Controls
{
    /// <summary>
    /// One row of a table: its cells by column.
    /// </summary>
    public class TableRowModel
    {
        public TableRowModel()
        {
            Data = new ObservableCollection<TableCellModel>();
        }

        public ObservableCollection<TableCellModel> Data { get; private set; }
    }
}
