namespace MineLia.Controls
{
    /// <summary>
    /// The editor area of a perspective, where the documents go; its singleton views always come
    /// first.
    /// </summary>
    public class PerspectiveObjectEditorArea : AbstractPerspectiveObjectGroup
    {
        public PerspectiveObjectView[] SingletonViews { get; set; } = new PerspectiveObjectView[0];
    }
}
