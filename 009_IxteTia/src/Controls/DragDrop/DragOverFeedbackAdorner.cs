using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// Drawn over a drop target while a drag is over it: a line above or below the target for a
    /// drop before or after it, a frame around it for a drop into it, and nothing otherwise.
    /// </summary>
    public class DragOverFeedbackAdorner : Adorner
    {
        private readonly AdornerLayer layer;
        private DragDropFeedBack feedback = DragDropFeedBack.None;

        public DragOverFeedbackAdorner(UIElement adornedElement)
            : base(adornedElement)
        {
            IsHitTestVisible = false;
            layer = AdornerLayer.GetAdornerLayer(adornedElement);
            if (layer != null)
            {
                layer.Add(this);
            }
        }

        public void UpdateFeedback(DragDropFeedBack feedback)
        {
            this.feedback = feedback;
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
            Size size = AdornedElement.RenderSize;
            Pen pen = new Pen(SystemColors.HighlightBrush, 2);
            switch (feedback)
            {
                case DragDropFeedBack.Before:
                    drawingContext.DrawLine(pen, new Point(0, 0), new Point(size.Width, 0));
                    break;
                case DragDropFeedBack.After:
                    drawingContext.DrawLine(pen, new Point(0, size.Height), new Point(size.Width, size.Height));
                    break;
                case DragDropFeedBack.Into:
                    drawingContext.DrawRectangle(null, pen, new Rect(size));
                    break;
            }
        }
    }
}
