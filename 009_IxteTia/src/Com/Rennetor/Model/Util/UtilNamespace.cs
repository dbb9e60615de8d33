namespace Com.Rennetor.Model.Util
{
    /// <summary>
    /// Holds the namespace Com.Rennetor.Model.Util, which MainWindow imports; nothing of it is used there.
    /// </summary>
    internal static class UtilNamespace
    {
    }
}
