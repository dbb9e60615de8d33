using System.Collections.Generic;
using System.Linq;
using IxteTia.Bridge;
using Rennetor.NData;

namespace IxteTia.FormEditor
{
    /// <summary>
    /// The grid of a form editor in grid mode: what of its table is selected (rows, columns, cells
    /// as row to column pairs). A change of the table's size goes to the server.
    /// </summary>
    public class TableLayoutManager
    {
        private readonly MainWindow mainWindow;
        private readonly string viewID;

        public TableLayoutManager(MainWindow mainWindow, string viewID)
        {
            this.mainWindow = mainWindow;
            this.viewID = viewID;
            SelectedRows = new List<int>();
            SelectedColumns = new List<int>();
            SelectedCells = new List<KeyValuePair<int, int>>();
        }

        public List<int> SelectedRows { get; private set; }

        public List<int> SelectedColumns { get; private set; }

        public List<KeyValuePair<int, int>> SelectedCells { get; private set; }

        /// <summary>
        /// The selection as the server sets it; a part not sent stays.
        /// </summary>
        public void Apply(NFormProperty property)
        {
            SelectedRows = property.SelectedRows != null ? property.SelectedRows.ToList() : SelectedRows;
            SelectedColumns = property.SelectedColumns != null ? property.SelectedColumns.ToList() : SelectedColumns;
            SelectedCells = property.SelectedCells != null ? property.SelectedCells.Select(c => new KeyValuePair<int, int>(c[0], c[1])).ToList() : SelectedCells;
        }

        public void SetTableHeight(int height)
        {
            mainWindow.CommandManager.Run(new FormEditorGridSelectCommand(mainWindow, viewID, FormEditorGridSelectCommand.Select.RECORD_TABLE_HEIGHT, height));
        }

        public void SetTableWidth(int width)
        {
            mainWindow.CommandManager.Run(new FormEditorGridSelectCommand(mainWindow, viewID, FormEditorGridSelectCommand.Select.RECORD_TABLE_WIDTH, width));
        }
    }
}
