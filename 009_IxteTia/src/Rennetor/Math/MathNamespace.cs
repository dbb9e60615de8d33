namespace Rennetor.Math
{
    /// <summary>
    /// Holds the namespace Rennetor.Math, which XTCDataCommand imports; nothing of it is used there.
    /// </summary>
    internal static class MathNamespace
    {
    }
}
