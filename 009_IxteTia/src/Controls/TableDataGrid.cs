using System.Windows.Controls;

namespace IxteTia.Controls
{
    /// <summary>
    /// The grid of a table. While muted (the server's change is applied) its events send nothing.
    /// Sorting is the server's: a click on a header is only reported.
    /// </summary>
    public class TableDataGrid : DataGrid
    {
        public TableDataGrid()
        {
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            CanUserDeleteRows = false;
            CanUserReorderColumns = false;
            Sorting += (s, e) =>
            {
                int column = Columns.IndexOf(e.Column);
                // Again on the same column turns the order around.
                SortedColumn = SortedColumn == column + 1 ? -(column + 1) : column + 1;
                e.Handled = true;
                if (!IsMute && HeaderClicked != null)
                {
                    HeaderClicked(this, new TableColumnHeaderClickEventArgs(column));
                }
            };
        }

        public event System.EventHandler<TableColumnHeaderClickEventArgs> HeaderClicked;

        public bool IsMute { get; set; }

        /// <summary>
        /// The sorted column: 0 none, column index + 1 ascending, negated descending.
        /// </summary>
        public int SortedColumn { get; set; }
    }
}
