namespace IxteTia
{
    /// <summary>
    /// The web browsers installed on this machine, in which the desktop could open a server's web
    /// pages; asked for once when the desktop starts with its own main window. Nothing of this
    /// desktop offers a choice of them.
    /// </summary>
    public static class WebServerManager
    {
        public static void InitAvailableBrowsers()
        {
        }
    }
}
