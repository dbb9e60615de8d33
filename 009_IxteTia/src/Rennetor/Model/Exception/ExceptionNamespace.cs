namespace Rennetor.Model.Exception
{
    /// <summary>
    /// Holds the namespace Rennetor.Model.Exception, which DesktopAnswerHandler imports; nothing of it is used there.
    /// </summary>
    internal static class ExceptionNamespace
    {
    }
}
