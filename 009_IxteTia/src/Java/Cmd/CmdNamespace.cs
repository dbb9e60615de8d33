namespace Java.Cmd
{
    /// <summary>
    /// Holds the namespace Java.Cmd, which WidgetUpdateManager imports; nothing of it is used there.
    /// </summary>
    internal static class CmdNamespace
    {
    }
}
