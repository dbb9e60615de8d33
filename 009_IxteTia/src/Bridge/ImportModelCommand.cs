/*
 * Builds an ImportModelCommand for the main window that carries the given tag under the lowercase
 * parameter name "tag".
 */
using System.Windows;

using Rennetor.Command;

namespace IxteTia.Bridge
{
    public class ImportModelCommand : MainWindowCommand
    {
        public ImportModelCommand(MainWindow mainWindow, string tag) : base(mainWindow, CommandType.ImportModelCommand)
        {
            AddParameter("tag", tag);
        }
    }
}
