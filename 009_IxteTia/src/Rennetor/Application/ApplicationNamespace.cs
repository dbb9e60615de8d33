namespace Rennetor.Application
{
    /// <summary>
    /// Holds the namespace Rennetor.Application, which InitializeCommand imports; nothing of it is used there.
    /// </summary>
    internal static class ApplicationNamespace
    {
    }
}
