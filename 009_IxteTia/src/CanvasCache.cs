using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxteTia
{
    /// <summary>
    /// The graphics canvases built into one view, by the tag of the view (widget tree) that holds
    /// them, so that they are let go when that tree is removed or the view closes.
    /// </summary>
    public class CanvasCache
    {
        private readonly Dictionary<string, List<FrameworkElement>> canvases = new Dictionary<string, List<FrameworkElement>>();

        public void AddCanvas(string viewTag, FrameworkElement canvas)
        {
            string key = viewTag ?? "";
            List<FrameworkElement> list;
            if (!canvases.TryGetValue(key, out list))
            {
                list = new List<FrameworkElement>();
                canvases[key] = list;
            }
            if (!list.Contains(canvas))
            {
                list.Add(canvas);
            }
        }

        public IEnumerable<FrameworkElement> GetCanvases(string viewTag)
        {
            List<FrameworkElement> list;
            if (canvases.TryGetValue(viewTag ?? "", out list))
            {
                return list.ToArray();
            }
            return new FrameworkElement[0];
        }

        /// <summary>
        /// Takes the canvases of the view tag out of their panels and disposes them; a null tag
        /// does so for every canvas of the view.
        /// </summary>
        public void DisposeCanvases(string viewTag)
        {
            List<string> keys = new List<string>();
            if (viewTag == null)
            {
                keys.AddRange(canvases.Keys);
            }
            else if (canvases.ContainsKey(viewTag))
            {
                keys.Add(viewTag);
            }
            foreach (string key in keys)
            {
                foreach (FrameworkElement canvas in canvases[key])
                {
                    Panel panel = canvas.Parent as Panel;
                    if (panel != null)
                    {
                        panel.Children.Remove(canvas);
                    }
                    IDisposable disposable = canvas as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                canvases.Remove(key);
            }
        }
    }
}
