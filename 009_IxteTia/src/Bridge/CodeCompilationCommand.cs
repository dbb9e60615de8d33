namespace IxteTia.Bridge
{
    /// <summary>
    /// A class used for asynchronous code compilation. The result will be sent back with event CodeCompilationResponse
    /// </summary>
    public class CodeCompilationCommand : MainWindowCommand
    {
        public CodeCompilationCommand(MainWindow mainWindow, string viewTag, string src)
            : base(mainWindow, CommandType.CodeCompilationCommand)
        {
            AddParameter("ViewTag", viewTag);
            AddParameter("SourceCode", src);
        }

        /// <summary>
        /// Sometimes code compilation is done when the Java client is blocked.
        /// </summary>
        public override bool BlockClient()
        {
            return false;
        }
    }
}
