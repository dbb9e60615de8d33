using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Lets the Rennetor server know when rows, columns and cells   
    /// in the Form Editor grid has been selected.
    /// </summary>
    public class FormEditorGridSelectCommand : MainWindowCommand {

        /// <summary>
        /// Sent as the member's name via ToString, so renaming a member changes what the server
        /// receives.
        /// </summary>
        public enum Select {
            ROW,
            COLUMN,
            ADDROW,
            ADDCOLUMN,
            REMOVEROW,
            REMOVECOLUMN,
            SETCELL,
            ADDCELL,
            REMOVECELL,
            ADDREMOVECELLS,
            CLEAR,
            CLEARROWCOL,
            CLEAR_KEEPCOL,
            CLEAR_KEEPROW,
            TABLE,
            RECORD_TABLE_WIDTH,
            RECORD_TABLE_HEIGHT,
            RECORD_ROW_HEIGHT,
            RECORD_COL_WIDTH,
            RECORD_MOVE_WIDGET,
            RECORD_WIDGET_WIDTH,
            RECORD_WIDGET_HEIGHT
        };

        /// <summary>
        /// FormEditorGridSelect Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewID">viewID.</param>
        /// <param name="select">select.</param>
        /// <param name="nr">nr.</param>
        public FormEditorGridSelectCommand(MainWindow mainWindow, string viewID, Select select, int nr) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_GRID_SELECT) {
            AddParameter("ViewContainer", viewID);
            AddParameter("Select", select.ToString());
            // CLEAR, CLEARROWCOL and TABLE carry no number; every other choice sends nr, even
            // where it is unused.
            if (select != Select.CLEAR && select != Select.CLEARROWCOL && select != Select.TABLE) {
                AddParameter("Number", nr);
            }
        }

        /// <summary>
        /// FormEditorGridSelect Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewID">viewID.</param>
        /// <param name="select">select.</param>
        /// <param name="row">row.</param>
        /// <param name="column">column.</param>
        public FormEditorGridSelectCommand(MainWindow mainWindow, string viewID, Select select, int row, int column) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_GRID_SELECT) {
            AddParameter("ViewContainer", viewID);
            AddParameter("Select", select.ToString());
            AddParameter("Row", row);
            AddParameter("Column", column);
        }

        /// <summary>
        /// FormEditorGridSelect Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewID">viewID.</param>
        /// <param name="cellsToSelect">cellsToSelect.</param>
        /// <param name="cellsToDeselect">cellsToDeselect.</param>
        public FormEditorGridSelectCommand(MainWindow mainWindow, string viewID, int[][] cellsToSelect, int[][] cellsToDeselect) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_GRID_SELECT) {
            AddParameter("ViewContainer", viewID);
            // This overload always sends ADDREMOVECELLS with both cell lists, null lists included.
            AddParameter("Select", Select.ADDREMOVECELLS.ToString());
            AddParameter("SelectCells", cellsToSelect);
            AddParameter("DeselectCells", cellsToDeselect);
        }

        /// <summary>
        /// FormEditorGridSelect Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewID">viewID.</param>
        /// <param name="entityPath">entityPath.</param>
        /// <param name="size">size.</param>
        /// <param name="select">select.</param>
        public FormEditorGridSelectCommand(MainWindow mainWindow, string viewID, string entityPath, int size, Select select) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_GRID_SELECT) {
            AddParameter("ViewContainer", viewID);
            AddParameter("Select", select.ToString());
            AddParameter("EntityPath", entityPath);
            AddParameter("Size", size);
        }

        /// <summary>
        /// FormEditorGridSelect Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewID">viewID.</param>
        /// <param name="entityPath">entityPath.</param>
        /// <param name="row">row.</param>
        /// <param name="column">column.</param>
        public FormEditorGridSelectCommand(MainWindow mainWindow, string viewID, string entityPath, int row, int column) : base(mainWindow, BridgeCommand.CommandType.FORM_EDITOR_GRID_SELECT) {
            AddParameter("ViewContainer", viewID);
            // This overload always records a widget move, whatever the caller intends.
            AddParameter("Select", Select.RECORD_MOVE_WIDGET.ToString());
            AddParameter("EntityPath", entityPath);
            AddParameter("Row", row);
            AddParameter("Column", column);
        }
    }
}
