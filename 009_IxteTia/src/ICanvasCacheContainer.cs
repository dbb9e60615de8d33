namespace IxteTia
{
    /// <summary>
    /// A view that keeps the graphics canvases built into it.
    /// </summary>
    public interface ICanvasCacheContainer
    {
        CanvasCache GetCanvasCache();
    }
}
