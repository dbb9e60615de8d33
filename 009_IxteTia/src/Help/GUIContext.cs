namespace IxteTia.Help
{
    /// <summary>
    /// The part of the GUI a help or download request comes from; the server gets the name in
    /// upper case.
    /// </summary>
    public enum GUIContext
    {
        Desktop,
        Dialog
    }
}
