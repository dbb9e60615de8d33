using Rennetor.Command;
using System;
using System.Windows;

namespace IxteTia.Bridge
{
    public class WidgetTableChangeCommand : WidgetChangeCommand
    {
        /// <summary>
        /// Change types are sent as text, so renaming a member changes the value the backend
        /// receives.
        /// </summary>
        public enum ChangeType { BOOLDATA, CLICKED_COLUMN_HEADER, DATA, NAMEDDATA, SELECT };

        /// <summary>
        /// The value is wrapped in a one-element array. The cell is addressed by its row and column
        /// index.
        /// </summary>
        public WidgetTableChangeCommand(MainWindow mainWindow, string tag, string viewTag, ChangeType changeType, int row, int column, string value)
            : base(mainWindow, null, tag, viewTag, ChangeWidgetType.TABLE, BridgeCommand.CommandType.WIDGET_TABLE_CHANGE, new string[] { value })
        {
            AddParameter("ChangeType", changeType.ToString()); // c# -> String needed since it is not straightforward to use enum target in other jvms
            AddParameter("Row", row);
            AddParameter("Column", column);
        }

        /// <summary>
        /// The row is found by the name in column nameColIndex instead of by index. The change type
        /// is always NAMEDDATA.
        /// </summary>
        public WidgetTableChangeCommand(MainWindow mainWindow, string tag, string viewTag, string rowName, int nameColIndex, int column, string value)
            : base(mainWindow, null, tag, viewTag, ChangeWidgetType.TABLE, BridgeCommand.CommandType.WIDGET_TABLE_CHANGE, new string[] { value })
        {
            AddParameter("ChangeType", ChangeType.NAMEDDATA.ToString()); // c# -> String needed since it is not straightforward to use enum target in other jvms
            AddParameter("RowName", rowName);
            AddParameter("NameColIndex", nameColIndex);
            AddParameter("Column", column);
        }
    }
}
