namespace Rennetor.Command
{
    /// <summary>
    /// Whether a command of the server changes the client's GUI (applied on the GUI's thread) or not.
    /// </summary>
    public enum ServerCommandType
    {
        GUI,
        NON_GUI
    }
}
