using System.Collections.Generic;

namespace IxteTia
{
    /// <summary>
    /// The graphics canvases built into one view, to be let go when the view closes or its
    /// graphics context goes: the view's own canvas, under no widget tree's tag.
    /// </summary>
    public class CanvasCache
    {
        private readonly List<CsCustom.Canvas3D> canvases = new List<CsCustom.Canvas3D>();

        public void AddCanvas(CsCustom.Canvas3D canvas)
        {
            canvases.Add(canvas);
        }

        /// <summary>
        /// Disposes the canvases of the view tag; a null tag, every canvas of the view. None is
        /// cached under a widget tree's tag.
        /// </summary>
        public void DisposeCanvases(string viewTag)
        {
            if (viewTag != null)
            {
                return;
            }
            foreach (CsCustom.Canvas3D canvas in canvases)
            {
                canvas.Dispose();
            }
            canvases.Clear();
        }
    }
}
