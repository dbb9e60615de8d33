using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;

namespace IxteTia.Controls
{
    /// <summary>
    /// The data behind a table: its columns and rows of cells, as the server sends them.
    /// </summary>
    public class TableModel
    {
        /// <summary>
        /// The kind of the cells of a column.
        /// </summary>
        public enum ColumnType
        {
            TEXT,
            BOOLEAN,
            CHOICE,
            IMAGE
        }

        public TableModel(List<TableColumnInfo> columnInfo, Brush defaultCellForeground)
        {
            ColumnInfo = columnInfo ?? new List<TableColumnInfo>();
            DefaultCellForeground = defaultCellForeground;
            Rows = new ObservableCollection<TableRowModel>();
        }

        public List<TableColumnInfo> ColumnInfo { get; private set; }

        public ObservableCollection<TableRowModel> Rows { get; private set; }

        public Brush DefaultCellForeground { get; set; }

        /// <summary>
        /// The cell of a value in a column: an image for an image column, else the value as text
        /// (editable when the column is).
        /// </summary>
        public TableCellModel CreateCell(int column, string value)
        {
            TableColumnInfo info = column < ColumnInfo.Count ? ColumnInfo[column] : null;
            if (info != null && info.ColumnType == ColumnType.IMAGE)
            {
                return new TableCellImageModel(value);
            }
            return new TableCellTextModel(this, value, info != null && info.IsEditable, DefaultCellForeground);
        }

        /// <summary>
        /// Replaces all rows by the given ones (row by row, cell by column); null empties the
        /// table.
        /// </summary>
        public void SetTableContent(string[][] content)
        {
            Rows.Clear();
            if (content == null)
            {
                return;
            }
            foreach (string[] row in content)
            {
                TableRowModel rowModel = new TableRowModel();
                for (int c = 0; row != null && c < row.Length; c++)
                {
                    rowModel.Data.Add(CreateCell(c, row[c]));
                }
                Rows.Add(rowModel);
            }
        }

        /// <summary>
        /// Applies the server's changes of the table's content: the whole content, as rows of
        /// cell values.
        /// </summary>
        public void ApplyChanges(Table table, object deltas)
        {
            string[][] content = deltas as string[][];
            if (content != null)
            {
                SetTableContent(content);
            }
        }
    }
}
