using System.Collections.Generic;
using System.Linq;
using Rennetor.Command;

namespace IxteTia.Bridge {

    /// <summary>
    /// Sent from client to server to give information about which widgets are open and
    /// their position and widget when popped out (detached) or initially created in their own window.
    /// </summary>
    public class WidgetDataCommand : MainWindowCommand {

        /// <summary>
        /// WidgetData Command. 
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="tags">tags.</param>
        /// <param name="left">left.</param>
        /// <param name="top">top.</param>
        /// <param name="width">width.</param>
        /// <param name="height">height.</param>
        /// <param name="error">error.</param>
        public WidgetDataCommand(MainWindow mainWindow, List<string> tags, List<int> left, List<int> top, 
            List<int> width, List<int> height, string error) : base(mainWindow, BridgeCommand.CommandType.WIDGET_DATA) {
            // The five lists are sent as parallel arrays, so they must be the same length and
            // share one order; a null list throws here.
            if (error != null) {
                AddParameter("Error", error);
            }
            AddParameter("Tags", tags.ToArray());
            AddParameter("Left", left.ToArray());
            AddParameter("Top", top.ToArray());
            AddParameter("Width", width.ToArray());
            AddParameter("Height", height.ToArray());
        }

        /// <summary>
        /// Sends only the open editor names; a null sequence leaves the key out.
        /// </summary>
        public WidgetDataCommand(MainWindow mainWindow, IEnumerable<string> openEditors, string error) : base(mainWindow, BridgeCommand.CommandType.WIDGET_DATA) {
            if (error != null) {
                AddParameter("Error", error);
            }
            if (openEditors != null) {
                AddParameter("OpenEditors", openEditors.ToArray());
            }
        }

        /// <summary>
        /// Both constructors send on CONTROL.
        /// </summary>
        public override BridgeCommand.Channel GetLogicalCommunicationChannel() {
            return BridgeCommand.Channel.CONTROL;
        }
    }
}
