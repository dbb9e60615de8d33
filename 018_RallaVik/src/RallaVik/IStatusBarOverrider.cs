namespace RallaVik
{
    /// <summary>
    /// Takes over the status bar's cancel button and progress while an operation runs.
    /// </summary>
    public interface IStatusBarOverrider
    {
        void CancelButtonClicked();

        /// <returns>the progress in percent</returns>
        int GetProgress();
    }
}
