namespace IxteTia
{
    /// <summary>
    /// The graphics canvases cached for one view, by the tag of the widget tree that holds them,
    /// to be let go when that tree is removed or the view closes. No widget builder of this
    /// desktop caches a canvas.
    /// </summary>
    public class CanvasCache
    {
        /// <summary>
        /// Lets go of the canvases of the view tag; a null tag, of every canvas of the view.
        /// </summary>
        public void DisposeCanvases(string viewTag)
        {
        }
    }
}
