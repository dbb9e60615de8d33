namespace MineLia.XFileSystem
{
    /// <summary>
    /// Holds the namespace of the library's X-file system, which the desktop's main window
    /// imports; the desktop uses none of its types, its X-file player is its own.
    /// </summary>
    public static class XFileSystemNamespace
    {
    }
}
