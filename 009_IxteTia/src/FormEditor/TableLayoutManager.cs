using System.Collections.Generic;
using IxteTia.Bridge;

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
