namespace IxteTia
{
    /// <summary>
    /// Whether the desktop may open several main windows (MULTIPLE) or keeps to one (SINGLE, set
    /// when the server answers with a single desktop).
    /// </summary>
    public enum ApplicationWindowMode
    {
        MULTIPLE,
        SINGLE
    }
}
