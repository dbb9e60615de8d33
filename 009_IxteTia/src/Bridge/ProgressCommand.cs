/*
 * Reports a cancel flag and a stop level with PROGRESS, letting the caller choose whether it
 * travels blocking or over renderer priority.
 */
using System;

namespace IxteTia.Bridge
{
    public class ProgressCommand : MainWindowCommand
    {
        private bool blocking;

        /// <summary>
        /// Progress command constructor. 
        /// </summary>
        public ProgressCommand(MainWindow mainWindow, bool canceled, int stopLevel, bool blocking) : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.PROGRESS)
        {
            // Kept for GetLogicalCommunicationChannel; true selects the BLOCKING channel.
            this.blocking = blocking;
            AddParameter("Canceled", canceled);
            AddParameter("StopLevel", stopLevel);
        }

        public override Rennetor.Command.BridgeCommand.Channel GetLogicalCommunicationChannel()
        {
            if (!blocking)
                return Rennetor.Command.BridgeCommand.Channel.RENDERER_COMMAND_PRIORITY;
            else
                return Rennetor.Command.BridgeCommand.Channel.BLOCKING;
        }
    }
}
