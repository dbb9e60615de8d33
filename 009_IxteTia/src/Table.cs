using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using IxteTia.Bridge;
using IxteTia.Controls;

namespace IxteTia
{
    /// <summary>
    /// A server table: a grid over a TableModel (its DataContext). Edited cells, the selected rows
    /// and header clicks go to the server as table changes (a display table's as display table
    /// changes) of the widget its Tag names.
    /// </summary>
    public class Table : ContentControl
    {
        private readonly MainWindow mainWindow;

        public Table(MainWindow mainWindow)
        {
            this.mainWindow = mainWindow;
            TableGrid = new TableDataGrid();
            MainGrid = new Grid();
            MainGrid.Children.Add(TableGrid);
            Content = MainGrid;
            TableGrid.CellEditEnding += OnCellEditEnding;
            TableGrid.SelectionChanged += OnSelectionChanged;
            TableGrid.HeaderClicked += (s, e) =>
                Send(WidgetTableChangeCommand.ChangeType.CLICKED_COLUMN_HEADER, -1, e.Column, TableGrid.SortedColumn.ToString(), new List<int>());
        }

        /// <summary>
        /// A table that only shows its rows: its selection and header clicks go as display table
        /// changes, blocking ones when IsBlocking.
        /// </summary>
        public bool IsDisplayTable { get; set; }

        public bool IsBlocking { get; set; }

        public TableDataGrid TableGrid { get; private set; }

        /// <summary>
        /// The grid that holds the table's grid (what takes the focus).
        /// </summary>
        public Grid MainGrid { get; private set; }

        private TableModel Model
        {
            get { return DataContext as TableModel; }
        }

        private void Send(WidgetTableChangeCommand.ChangeType type, int row, int column, string value, List<int> rows = null)
        {
            WidgetPath widgetPath = Tag as WidgetPath;
            if (TableGrid.IsMute || widgetPath == null || widgetPath.IsMute || mainWindow == null)
            {
                return;
            }
            if (IsDisplayTable && rows != null)
            {
                WidgetDisplayTableChangeCommand.ChangeType displayType = type == WidgetTableChangeCommand.ChangeType.SELECT
                    ? WidgetDisplayTableChangeCommand.ChangeType.SELECT : WidgetDisplayTableChangeCommand.ChangeType.CLICKED_COLUMN_HEADER;
                mainWindow.CommandManager.Run(new WidgetDisplayTableChangeCommand(mainWindow, widgetPath.PathTag, widgetPath.ViewTag, displayType, rows, value, IsBlocking));
                return;
            }
            mainWindow.CommandManager.Run(new WidgetTableChangeCommand(mainWindow, widgetPath.PathTag, widgetPath.ViewTag, type, row, column, value));
        }

        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction != DataGridEditAction.Commit || Model == null)
            {
                return;
            }
            int row = Model.Rows.IndexOf(e.Row.Item as TableRowModel);
            int column = TableGrid.Columns.IndexOf(e.Column);
            if (row < 0 || column < 0)
            {
                return;
            }
            TableCellDataModel cell = Model.Rows[row].Data[column] as TableCellDataModel;
            TextBox textBox = e.EditingElement as TextBox;
            CheckBox checkBox = e.EditingElement as CheckBox;
            if (textBox != null)
            {
                if (cell != null && cell.Data != textBox.Text)
                {
                    Send(WidgetTableChangeCommand.ChangeType.DATA, row, column, textBox.Text);
                }
            }
            else if (checkBox != null)
            {
                Send(WidgetTableChangeCommand.ChangeType.BOOLDATA, row, column, (checkBox.IsChecked == true).ToString());
            }
        }

        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (Model == null)
            {
                return;
            }
            List<int> rows = new List<int>();
            foreach (object item in TableGrid.SelectedItems)
            {
                int index = Model.Rows.IndexOf(item as TableRowModel);
                if (index >= 0)
                {
                    rows.Add(index);
                }
            }
            rows.Sort();
            Send(WidgetTableChangeCommand.ChangeType.SELECT, rows.Count > 0 ? rows[0] : -1, -1, string.Join(",", rows), rows);
        }

        /// <summary>
        /// Marks the column the server sorted by (0 none, column index + 1 ascending, negated
        /// descending).
        /// </summary>
        public void SetSortedColumn(int sortedColumn)
        {
            TableGrid.SortedColumn = sortedColumn;
            for (int i = 0; i < TableGrid.Columns.Count; i++)
            {
                DataGridColumn column = TableGrid.Columns[i];
                if (sortedColumn == i + 1)
                {
                    column.SortDirection = System.ComponentModel.ListSortDirection.Ascending;
                }
                else if (sortedColumn == -(i + 1))
                {
                    column.SortDirection = System.ComponentModel.ListSortDirection.Descending;
                }
                else
                {
                    column.SortDirection = null;
                }
            }
        }

        /// <summary>
        /// Puts the cell of the row and column into editing.
        /// </summary>
        public void StartEditing(int row, int column)
        {
            if (Model == null || row < 0 || row >= Model.Rows.Count || column < 0 || column >= TableGrid.Columns.Count)
            {
                return;
            }
            TableGrid.Focus();
            TableGrid.CurrentCell = new DataGridCellInfo(Model.Rows[row], TableGrid.Columns[column]);
            TableGrid.ScrollIntoView(Model.Rows[row], TableGrid.Columns[column]);
            TableGrid.BeginEdit();
        }

        /// <summary>
        /// Inserts the text at the caret of the cell being edited; when no cell is being edited,
        /// only with insertAlways, into the current cell put into editing.
        /// </summary>
        public void InsertText(string text, bool insertAlways)
        {
            TextBox editor = Keyboard.FocusedElement as TextBox;
            if ((editor == null || !WidgetUtil.IsVisualChildOf(editor, TableGrid)) && insertAlways && TableGrid.CurrentCell.Column != null)
            {
                TableGrid.BeginEdit();
                TableGrid.UpdateLayout();
                editor = Keyboard.FocusedElement as TextBox;
            }
            if (editor == null || !WidgetUtil.IsVisualChildOf(editor, TableGrid))
            {
                return;
            }
            int caret = editor.CaretIndex;
            editor.SelectedText = text ?? "";
            editor.CaretIndex = caret + (text ?? "").Length;
        }

        /// <summary>
        /// Ends the editing of the current cell, which sends its text.
        /// </summary>
        public void SendText()
        {
            TableGrid.CommitEdit(DataGridEditingUnit.Cell, true);
        }
    }
}
