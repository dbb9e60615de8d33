namespace Rennetor.Log
{
    /// <summary>
    /// Holds the namespace Rennetor.Log, which WidgetUpdateManager imports; nothing of it is used there.
    /// </summary>
    internal static class LogNamespace
    {
    }
}
