/*
 * Sends the Method Editor state for one view. Apart from the view tag, each argument becomes
 * parameters only when it is supplied, so callers can send just the parts that changed. The
 * isBlocking flag is set in the constructor and later chooses both whether clipboard text is added
 * and which channel carries the command.
 */
using Rennetor.Command;
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxteTia.Bridge {

    /// <summary>
    /// Sends the Method Editor state to the server.
    /// </summary>
    public class MethodEditorCommand : MainWindowClipBoardCommand {

        private bool isBlocking = true;

        /// <summary>
        /// MethodEditor Command.
        /// </summary>
        /// <param name="mainWindow">Main window</param>
        /// <param name="viewTag">viewTag.</param>
        /// <param name="focus">focus.</param>
        /// <param name="code">code.</param>
        /// <param name="undoTransaction">undoTransaction.</param>
        /// <param name="selection">selection.</param>
        /// <param name="displayInterval">displayInterval.</param>
        /// <param name="breakpoints">breakpoints.</param>
        /// <param name="isBlocking">isBlocking.</param>
        /// <param name="foldedRanges">foldedRanges.</param>
        public MethodEditorCommand(MainWindow mainWindow, string viewTag, bool? focus = null, string code = null, bool? undoTransaction = null, Tuple<int, int> selection = null, Tuple<int, int> displayInterval = null, int[] breakpoints = null, bool isBlocking = true, IEnumerable<Tuple<int, int>> foldedRanges = null) : base(mainWindow, BridgeCommand.CommandType.METHODEDITOR) {
            // Stored for GetLogicalCommunicationChannel, which runs after construction.
            this.isBlocking = isBlocking;
            AddParameter("ViewTag", viewTag);
            // The clipboard step of MainWindowClipBoardCommand runs only for blocking sends.
            if (isBlocking) {
                AddClipBoardText();
            }
            if (focus.HasValue) {
                AddParameter("Focus", focus.Value);
            }
            if (code != null) {
                AddParameter("SourceCode", code);
            }
            if (undoTransaction.HasValue) {
                AddParameter("UndoTransaction", undoTransaction.Value);
            }
            // A selection tuple (12, 30) is sent as SelectionStart 12 and SelectionEnd 30. A null
            // tuple omits both entries.
            if (selection != null) {
                AddParameter("SelectionStart", selection.Item1);
                AddParameter("SelectionEnd", selection.Item2);
            }
            if (displayInterval != null) {
                AddParameter("DisplayIntervalStart", displayInterval.Item1);
                AddParameter("DisplayIntervalEnd", displayInterval.Item2);
            }
            if (breakpoints != null) {
                AddParameter("Breakpoints", breakpoints);
            }
            if (foldedRanges != null) {
                // Each range is flattened to a two-element array, so ranges (3, 8) and (20, 25)
                // become {{3, 8}, {20, 25}}. An empty sequence still sends an empty array, unlike
                // null, which sends nothing.
                AddParameter("FoldedRanges", foldedRanges.Select((Tuple<int, int> t) => new int[2] { t.Item1, t.Item2}).ToArray());
            }
        }

        public override bool IgnoreAfterDispose() {
            return true;
        }

        /// <summary>
        /// Non-blocking commands go on CONTROL and blocking ones on EVENT, the same split
        /// KeyboardAcceleratorCommand uses.
        /// </summary>
        public override BridgeCommand.Channel GetLogicalCommunicationChannel() {
            if (!isBlocking) {
                return BridgeCommand.Channel.CONTROL;
            } else {
                return BridgeCommand.Channel.EVENT;
            }
        }
    }
}
