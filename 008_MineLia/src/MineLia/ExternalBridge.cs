namespace MineLia
{
    /// <summary>
    /// The link between the desktop and the program that hosts it; a CAD main window creates its
    /// own.
    /// </summary>
    public class ExternalBridge
    {
    }
}
