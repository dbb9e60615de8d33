/*
 * Sends tree widget changes such as expand, collapse, select or node deletion, together with a
 * UserCommand flag.
 */
using Rennetor.Command;
using System;
using System.Windows;

namespace IxteTia.Bridge
{
    public class WidgetTreeChangeCommand : WidgetChangeCommand
    {
        public enum ChangeType { EXPAND, EXPANDALL, COLLAPSE, SELECT, DELETE_NODE };

        /// <summary>
        /// The single-value form wraps the value in a one-element array and sets UserCommand to
        /// true.
        /// </summary>
        public WidgetTreeChangeCommand(MainWindow mainWindow, string tag, string viewTag, ChangeType changeType, string value)
            : this(mainWindow, tag, viewTag, changeType, new string[] { value }, true) { }


        public WidgetTreeChangeCommand(MainWindow mainWindow, string tag, string viewTag, ChangeType changeType, string[] value, bool userCommand)
            : base(mainWindow, null, tag, viewTag, ChangeWidgetType.TREE, BridgeCommand.CommandType.WIDGET_TREE_CHANGE, value.Length > 1000 ? null : value)
        {
            AddParameter("ChangeType", changeType.ToString()); // c# -> String needed since it is not straightforward to use enum target in other jvms
            AddParameter("UserCommand", userCommand);
            // Over 1000 values go as a Value attachment while the base gets null, so the values
            // are not sent twice.
            if (value.Length > 1000)
                AddAttachment("Value", value);
        }
    }
}
