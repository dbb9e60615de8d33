namespace Rennetor.NData
{
    /// <summary>
    /// Where a progress is shown: nowhere, in the status bar, in the user's or the program's progress
    /// window, or as text.
    /// </summary>
    public enum ProgressTarget
    {
        NONE,
        STATUS_BAR,
        USER,
        RENNETOR,
        TEXT
    }
}
