namespace MineLia.Controls
{
    /// <summary>
    /// The status bar of the desktop's main window.
    /// </summary>
    public interface IStatusBar
    {
    }
}
