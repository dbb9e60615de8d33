/*
 * Builds X_SELECT commands from three kinds of selection: geometric entities as int indices with a
 * dimension, objects as string tags, and object entities as jagged string arrays. Each kind has
 * constructors for SELECT, CONFIRM and SELECTCONFIRM, sending Operation and SelectionType as enum
 * names plus the Selection data. Optional parts such as the target axis, the dimension and a false
 * confirm flag are added only when set.
 */
using Rennetor.CommunicationUtil;

namespace IxteTia.Bridge
{
    /// <summary>
    /// Selection commands.
    /// </summary>
    public class XSelectCommand : MainWindowCommand
    {
        /// <summary>
        /// Sent by name: CONFIRM sends only a confirmation list under Selection, while
        /// SELECTCONFIRM sends both a Selection and a Confirm list.
        /// </summary>
        public enum SelectionOperation { SELECT, CONFIRM, SELECTCONFIRM };
        /// <summary>
        /// Also used by XShowHideCommand to label its selections.
        /// </summary>
        public enum SelectionType { GEOMENTITY, OBJECT, OBJECTENTITY };

        /// <summary>
        /// Selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, int eDim, int[] select, int[] confirm, string targetAxis) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // Both lists go in one command; Confirm here is the second int array, not a flag.
            AddParameter("Operation", SelectionOperation.SELECTCONFIRM.ToString());
            AddParameter("Selection", select);
            AddParameter("Confirm", confirm);
            AddParameter("SelectionType", SelectionType.GEOMENTITY.ToString());
            // The dimension is always sent in this form, even when negative.
            AddParameter("Dimension", eDim);
            // TargetAxis is sent only when non-null; every constructor treats it the same way.
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }

        /// <summary>
        /// Confirm selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, int eDim, int[] entities, string targetAxis) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // Confirm-only form: the entities to confirm travel under Selection with Operation
            // CONFIRM.
            AddParameter("Operation", SelectionOperation.CONFIRM.ToString());
            AddParameter("Selection", entities);
            AddParameter("SelectionType", SelectionType.GEOMENTITY.ToString());
            AddParameter("Dimension", eDim);
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }

        /// <summary>
        /// Set selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, int eDim, int[] entities, bool confirm, string targetAxis) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // SELECT form for geometric entities; the bool confirm decides whether a Confirm=false
            // parameter is added.
            AddParameter("Operation", SelectionOperation.SELECT.ToString());
            AddParameter("SelectionType", SelectionType.GEOMENTITY.ToString());
            AddParameter("Selection", entities);
            // Example: eDim -1 with confirm false sends Operation, SelectionType, Selection and
            // Confirm=false, and no Dimension.
            if (eDim > -1)
                AddParameter("Dimension", eDim);
            // Confirm is sent only when false; a true value leaves the parameter out.
            if (!confirm)
                AddParameter("Confirm", false);
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }

        /// <summary>
        /// Set selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, string[] objects, bool confirm, string targetAxis) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // Object tags carry no dimension in any of their forms.
            AddParameter("Operation", SelectionOperation.SELECT.ToString());
            AddParameter("SelectionType", SelectionType.OBJECT.ToString());
            AddParameter("Selection", objects);
            if (!confirm)
                AddParameter("Confirm", false);
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }


        /// <summary>
        /// Confirm selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, string[] objects, string targetAxis)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // Confirm-only form for object tags.
            AddParameter("Operation", SelectionOperation.CONFIRM.ToString());
            AddParameter("SelectionType", SelectionType.OBJECT.ToString());
            AddParameter("Selection", objects);
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }

        /// <summary>
        /// Selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, string[] select, string[] confirm, string targetAxis)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // Select-and-confirm form for object tags, with no dimension.
            AddParameter("Operation", SelectionOperation.SELECTCONFIRM.ToString());
            AddParameter("Selection", select);
            // Here Confirm is a second tag array, unlike the boolean-driven Confirm of the SELECT
            // forms.
            AddParameter("Confirm", confirm);
            AddParameter("SelectionType", SelectionType.OBJECT.ToString());
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }

        /// <summary>
        /// Set selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, int eDim, string[][] objects, bool confirm, string targetAxis)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // SELECT form for object entities with a dimension.
            AddParameter("Operation", SelectionOperation.SELECT.ToString());
            AddParameter("SelectionType", SelectionType.OBJECTENTITY.ToString());
            AddParameter("Selection", objects);
            // Unlike the confirm and select-confirm object-entity forms, this one sends the
            // dimension unconditionally.
            AddParameter("Dimension", eDim);
            if (!confirm)
                AddParameter("Confirm", false);
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }

        /// <summary>
        /// Set selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, string[][] objects, bool confirm, string targetAxis)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // Same as the form above but with no Dimension parameter.
            AddParameter("Operation", SelectionOperation.SELECT.ToString());
            AddParameter("SelectionType", SelectionType.OBJECTENTITY.ToString());
            AddParameter("Selection", objects);
            if (!confirm)
                AddParameter("Confirm", false);
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }

        /// <summary>
        /// Confirm selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, int eDim, string[][] objects, string targetAxis)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // Confirm-only form for object entities.
            AddParameter("Operation", SelectionOperation.CONFIRM.ToString());
            AddParameter("Selection", objects);
            AddParameter("SelectionType", SelectionType.OBJECTENTITY.ToString());
            // Dimension is skipped when negative.
            if (eDim > -1)
                AddParameter("Dimension", eDim);
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }

        /// <summary>
        /// Selection command constructor.
        /// </summary>
        public XSelectCommand(MainWindow mainWindow, int eDim, string[][] select, string[][] confirm, string targetAxis) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.X_SELECT)
        {
            // Select-and-confirm form for object entities; Confirm is the second jagged array.
            AddParameter("Operation", SelectionOperation.SELECTCONFIRM.ToString());
            AddParameter("Selection", select);
            AddParameter("Confirm", confirm);
            AddParameter("SelectionType", SelectionType.OBJECTENTITY.ToString());
            if (eDim > -1)
                AddParameter("Dimension", eDim);
            if (targetAxis != null)
                AddParameter("TargetAxis", targetAxis);
        }
    }
}
