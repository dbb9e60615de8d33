using System.Collections.Generic;
using System.Windows.Controls;
using IxteTia.Util;

namespace IxteTia.Controls
{
    /// <summary>
    /// A canvas drawn by painters (by their paintable tags), each at its place and size.
    /// </summary>
    public class PaintPanel : Canvas
    {
        private readonly Dictionary<string, Painter> painters = new Dictionary<string, Painter>();

        public void AddPainter(Painter painter)
        {
            painters[painter.PaintableTag] = painter;
        }

        public bool HasPainter(string paintableTag)
        {
            return paintableTag != null && painters.ContainsKey(paintableTag);
        }

        public Painter GetPainter(string paintableTag)
        {
            return painters[paintableTag];
        }

        /// <summary>
        /// Draws every visible painter anew, each on a canvas of its own at its offset.
        /// </summary>
        public void Repaint()
        {
            Children.Clear();
            foreach (Painter painter in painters.Values)
            {
                if (!painter.IsVisible)
                {
                    continue;
                }
                Canvas gc = new Canvas();
                gc.Width = painter.Width;
                gc.Height = painter.Height;
                gc.ClipToBounds = painter.IsClip;
                SetLeft(gc, painter.XRel);
                SetTop(gc, painter.YRel);
                painter.Draw(gc);
                Children.Add(gc);
            }
        }
    }
}
