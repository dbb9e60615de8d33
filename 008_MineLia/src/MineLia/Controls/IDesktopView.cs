namespace MineLia.Controls
{
    /// <summary>
    /// One view (a docked panel) of the desktop's main window.
    /// </summary>
    public interface IDesktopView
    {
    }
}
