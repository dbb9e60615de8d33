namespace MineLia.Controls
{
    /// <summary>
    /// The progress the desktop's main window shows on its task bar button.
    /// </summary>
    public interface ITaskBarProgress
    {
    }
}
