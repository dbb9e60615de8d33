/*
 * Sends OPEN_MODEL with the file name and an after-connect flag, plus an optional start mode.
 */
using System;


namespace IxteTia.Bridge
{
    public class OpenModelCommand : MainWindowCommand
    {
        public OpenModelCommand(MainWindow mainWindow, string filename, string startMode, bool afterConnect)
            : base(mainWindow, Rennetor.Command.BridgeCommand.CommandType.OPEN_MODEL)
        {
            AddParameter("filename", filename);
            AddParameter("AfterConnect", afterConnect);
            // Only start modes with the cs. prefix other than cs.open are sent, with the prefix
            // stripped: cs.run would become run.
            if (startMode != null && !"cs.open".Equals(startMode) && startMode.StartsWith("cs."))
                AddParameter("StartMode", startMode.Substring("cs.".Length));
        }
    }
}
