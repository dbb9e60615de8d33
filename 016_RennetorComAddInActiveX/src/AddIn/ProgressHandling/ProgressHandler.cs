namespace Rennetor.ComAddIn.AddIn.ProgressHandling
{
    /// <summary>
    /// Shows the desktop's progress (a value in a range, and a message) on the CAD program's
    /// progress bar; a title given here names the bar when a message gives none.
    /// </summary>
    public class ProgressHandler
    {
        private readonly string m_title;
        private readonly IProgressBarHandler m_progressBarHandler;

        public ProgressHandler(string title, IProgressBarHandler progressBarHandler)
        {
            m_title = title;
            m_progressBarHandler = progressBarHandler;
        }

        public void ProgressStarted(int start, int end, string message)
        {
            m_progressBarHandler.StartProgressBar(start, end, string.IsNullOrEmpty(message) ? m_title : message);
        }

        /// <summary>
        /// Ignored while no bar is shown.
        /// </summary>
        public void ProgressChanged(int value, string message)
        {
            if (!m_progressBarHandler.IsProgressBarStarted())
            {
                return;
            }
            m_progressBarHandler.UpdateProgressValue(value);
            if (!string.IsNullOrEmpty(message))
            {
                m_progressBarHandler.UpdateProgressTitle(message);
            }
        }

        public void ProgressEnded()
        {
            m_progressBarHandler.EndProgressBar();
        }
    }
}
