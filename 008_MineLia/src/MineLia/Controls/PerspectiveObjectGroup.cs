namespace MineLia.Controls
{
    /// <summary>
    /// A part of a perspective's layout that holds views beside the editor area.
    /// </summary>
    public class PerspectiveObjectGroup : AbstractPerspectiveObjectGroup
    {
    }
}
