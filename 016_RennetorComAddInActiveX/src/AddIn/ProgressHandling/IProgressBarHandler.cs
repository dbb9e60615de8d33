namespace Rennetor.ComAddIn.AddIn.ProgressHandling
{
    /// <summary>
    /// The CAD program's progress bar, as the add-in drives it.
    /// </summary>
    public interface IProgressBarHandler
    {
        void StartProgressBar(int start, int end, string title);

        void EndProgressBar();

        bool IsProgressBarStarted();

        void UpdateProgressValue(int progressValue);

        void UpdateProgressTitle(string progressTitle);
    }
}
