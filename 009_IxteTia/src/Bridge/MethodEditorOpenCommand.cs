/*
 * Asks to open the method editor at an entity path and line; the line is passed as text, not as a
 * number.
 */
using Rennetor.Command;

namespace IxteTia.Bridge
{
    public class MethodEditorOpenCommand : MainWindowCommand
    {
        public MethodEditorOpenCommand(MainWindow mainWindow, string entityPath, string line)
            : base(mainWindow, CommandType.MethodEditorOpenCommand)
        {
            AddParameter("EntityPath", entityPath);
            AddParameter("Line", line);
        }
    }
}
