namespace IxteTia.Controls
{
    /// <summary>
    /// One column of a table: its header, the kind of its cells and whether they can be edited.
    /// </summary>
    public class TableColumnInfo
    {
        public TableColumnInfo(string header, TableModel.ColumnType columnType, bool editable)
        {
            Header = header;
            ColumnType = columnType;
            IsEditable = editable;
        }

        public string Header { get; set; }

        public TableModel.ColumnType ColumnType { get; set; }

        public bool IsEditable { get; set; }
    }
}
