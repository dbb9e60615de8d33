namespace Rennetor.NDim
{
    /// <summary>
    /// Holds the namespace Rennetor.NDim, which Painter imports; nothing of it is used there.
    /// </summary>
    internal static class NDimNamespace
    {
    }
}
