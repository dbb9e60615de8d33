using System.Collections.Generic;

namespace IxteTia
{
    /// <summary>
    /// The graphics canvases built into one view, to be let go when the view closes, a widget tree
    /// of it goes or its graphics context goes: the view's own canvas, under no tag, and the
    /// canvases of widgets, under their widget tree's view tag.
    /// </summary>
    public class CanvasCache
    {
        private readonly List<KeyValuePair<string, CsCustom.Canvas3D>> canvases = new List<KeyValuePair<string, CsCustom.Canvas3D>>();

        public void AddCanvas(CsCustom.Canvas3D canvas, string viewTag = null)
        {
            canvases.Add(new KeyValuePair<string, CsCustom.Canvas3D>(viewTag, canvas));
        }

        /// <summary>
        /// Disposes the canvases of the view tag; a null tag, every canvas of the view.
        /// </summary>
        public void DisposeCanvases(string viewTag)
        {
            foreach (KeyValuePair<string, CsCustom.Canvas3D> canvas in canvases.FindAll(c => viewTag == null || viewTag == c.Key))
            {
                canvas.Value.Dispose();
                canvases.Remove(canvas);
            }
        }
    }
}
