using System.Collections.Generic;
using System.Windows.Controls;
using IxteTia.Bridge;

namespace IxteTia.FormEditor
{
    /// <summary>
    /// The grid of a form editor in grid mode: the grid's table and what of it is selected (rows,
    /// columns, cells as row to column pairs). A change of the table's size goes to the server.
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

        /// <summary>The grid the widgets are placed in; null until the form editor's view sets it.</summary>
        public Grid Grid { get; set; }

        public List<int> SelectedRows { get; private set; }

        public List<int> SelectedColumns { get; private set; }

        public List<KeyValuePair<int, int>> SelectedCells { get; private set; }

        public void SetTableHeight(int height)
        {
            if (Grid != null)
            {
                Grid.Height = height;
            }
            mainWindow.CommandManager.Run(new FormEditorGridSelectCommand(mainWindow, viewID, FormEditorGridSelectCommand.Select.RECORD_TABLE_HEIGHT, height));
        }

        public void SetTableWidth(int width)
        {
            if (Grid != null)
            {
                Grid.Width = width;
            }
            mainWindow.CommandManager.Run(new FormEditorGridSelectCommand(mainWindow, viewID, FormEditorGridSelectCommand.Select.RECORD_TABLE_WIDTH, width));
        }
    }
}
