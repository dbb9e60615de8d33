namespace IxteTia
{
    /// <summary>
    /// Listens, while a main window is open, for changes of the desktop preferences that concern
    /// the window. Nothing in this desktop announces such a change: the window reads the
    /// preferences as it builds its ribbon (RibbonManager).
    /// </summary>
    public class DesktopPreferencesListener
    {
        public DesktopPreferencesListener(MainWindow mainWindow)
        {
        }

        public void AddPreferenceListener()
        {
        }

        public void RemovePreferenceListener()
        {
        }
    }
}
