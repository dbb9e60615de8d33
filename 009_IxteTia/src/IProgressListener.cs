using Rennetor.NData;

namespace IxteTia
{
    /// <summary>
    /// Gets every progress message the server sends to a main window (MainWindow.ProgressListeners),
    /// on the dispatcher.
    /// </summary>
    public interface IProgressListener
    {
        void ProgressUpdate(NProgressInfo info);
    }
}
