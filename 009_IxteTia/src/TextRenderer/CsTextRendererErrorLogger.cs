namespace IxteTia.TextRenderer
{
    /// <summary>
    /// The CsTextRendererErrorLogger.
    /// </summary>
    internal class CsTextRendererErrorLogger
    {
        /// <summary>
        /// Logs the error info to the log.
        /// </summary>
        /// <param name="errorInfo">
        /// The error info.
        /// </param>
        public static void Log(CsTextRendererErrorInfo errorInfo)
        {
            // The error is logged against the topmost main window, through its command manager.
            MainWindow mainWindow = App.DesktopApplication.WindowManager.GetTopMostWindow();            
            mainWindow.CommandManager.Run(new Bridge.AppendLogCommand(mainWindow, errorInfo));
        }
    }
}
