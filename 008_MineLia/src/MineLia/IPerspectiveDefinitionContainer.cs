namespace MineLia
{
    /// <summary>
    /// Holds the definitions of the main window's perspectives.
    /// </summary>
    public interface IPerspectiveDefinitionContainer
    {
    }
}
