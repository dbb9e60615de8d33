namespace MineLia.Controls
{
    /// <summary>
    /// The progress the desktop's main window shows on its task bar button: the primary progress
    /// of the user's operations and the secondary one of the status bar.
    /// </summary>
    public interface ITaskBarProgress
    {
        /// <param name="progress">from 0 to 1</param>
        void SetPrimaryProgress(double progress);

        void HidePrimaryProgress();

        /// <param name="progress">from 0 to 1</param>
        void SetSecondaryProgress(double progress);

        void HideSecondaryProgress();
    }
}
