/*
 * Builds X_SHOW_HIDE commands that show or hide a selection, using the same three selection kinds
 * and SelectionType names as XSelectCommand: geometric entities with a dimension, object tags, or
 * object entities with a dimension.
 */
using Rennetor.CommunicationUtil;

namespace IxteTia.Bridge
{
    /// <summary>
    /// Show and hide commands.
    /// </summary>
    public class XShowHideCommand : MainWindowCommand
    {
        public XShowHideCommand(MainWindow mainWindow, int edim, int[] entities, bool show) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SHOW_HIDE)
        {
            // Dimension is always sent here, with no check for negative values, unlike some
            // XSelectCommand forms.
            AddParameter("Selection", entities);
            AddParameter("SelectionType", XSelectCommand.SelectionType.GEOMENTITY.ToString());
            AddParameter("Dimension", edim);
            AddParameter("Show", show);
        }

        public XShowHideCommand(MainWindow mainWindow, string[] objects, bool show) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SHOW_HIDE)
        {
            // Object tags have no dimension.
            AddParameter("SelectionType", XSelectCommand.SelectionType.OBJECT.ToString());
            AddParameter("Selection", objects);
            AddParameter("Show", show);
        }

        public XShowHideCommand(MainWindow mainWindow, int edim, string[][] objects, bool show) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SHOW_HIDE)
        {
            AddParameter("SelectionType", XSelectCommand.SelectionType.OBJECTENTITY.ToString());
            AddParameter("Selection", objects);
            // For object entities the dimension is also sent unconditionally.
            AddParameter("Dimension", edim);
            AddParameter("Show", show);
        }
    }
}
