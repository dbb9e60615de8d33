namespace MineLia.MultiTreeView
{
    /// <summary>
    /// Holds the namespace of the library's multi-selection tree, which the desktop's widget
    /// builder imports; the desktop uses none of its types, its tree controls are its own.
    /// </summary>
    public static class MultiTreeViewNamespace
    {
    }
}
