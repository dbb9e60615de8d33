using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// While a drag runs, shows a faint copy of the dragged item headers under the mouse. The
    /// selected headers are drawn stronger than the ones only lying between them.
    /// </summary>
    public class DragSourceHighlightAdorner : Adorner
    {
        private readonly Point dragPoint;
        private readonly ContentPresenter[] displayElements;
        private readonly bool[] kind;
        private readonly AdornerLayer layer;
        private Point position;
        private bool visible;

        public DragSourceHighlightAdorner(UIElement visualSource, Point dragPoint, ContentPresenter[] displayElements, bool[] kind)
            : base(visualSource)
        {
            this.dragPoint = dragPoint;
            this.displayElements = displayElements;
            this.kind = kind;
            IsHitTestVisible = false;
            layer = AdornerLayer.GetAdornerLayer(visualSource);
            if (layer != null)
            {
                layer.Add(this);
            }
        }

        /// <summary>
        /// mousePoint is relative to the visual source.
        /// </summary>
        public void UpdatePosition(bool visible, Point mousePoint)
        {
            this.visible = visible;
            this.position = mousePoint;
            InvalidateVisual();
        }

        public void Remove()
        {
            if (layer != null)
            {
                layer.Remove(this);
            }
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            if (!visible)
            {
                return;
            }
            double x = position.X - dragPoint.X;
            double y = position.Y - dragPoint.Y;
            UIElement source = AdornedElement;
            for (int i = 0; i < displayElements.Length; i++)
            {
                ContentPresenter element = displayElements[i];
                // Each header keeps its place relative to the visual source.
                Point offset = element.TranslatePoint(new Point(0, 0), source);
                Rect rect = new Rect(x + offset.X, y + offset.Y, element.ActualWidth, element.ActualHeight);
                drawingContext.PushOpacity(kind[i] ? 0.6 : 0.3);
                drawingContext.DrawRectangle(new VisualBrush(element), null, rect);
                drawingContext.Pop();
            }
        }
    }
}
