namespace Rennetor.Bridge
{
    /// <summary>
    /// Holds the namespace Rennetor.Bridge, which IxteTiaUtils imports; nothing of it is used there.
    /// </summary>
    internal static class BridgeNamespace
    {
    }
}
