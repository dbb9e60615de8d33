using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// Makes a control a drag source: once the mouse moves beyond the system drag distance with the
    /// left button down, the control is asked to start the drag, and a WPF drag runs with the
    /// control as its data until the drop or the cancel.
    /// </summary>
    public class DragBehavior
    {
        private readonly FrameworkElement element;
        private readonly IDraggable draggable;
        private Point startPoint;
        private bool mouseDown;
        private bool dragging;

        public DragBehavior(FrameworkElement element)
        {
            this.element = element;
            this.draggable = (IDraggable)element;
            element.MouseLeftButtonDown += OnMouseLeftButtonDown;
            element.PreviewMouseLeftButtonUp += (s, e) => mouseDown = false;
            element.MouseMove += OnMouseMove;
            element.GiveFeedback += OnGiveFeedback;
        }

        private void OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // A press on a nested drag source (an inner tree item) is that source's, not this
            // element's, though it comes by here too.
            if (NearestDraggable(e.OriginalSource as DependencyObject) != element)
            {
                return;
            }
            startPoint = e.GetPosition(null);
            mouseDown = true;
        }

        private static DependencyObject NearestDraggable(DependencyObject d)
        {
            while (d != null && !(d is IDraggable))
            {
                d = (d is Visual) ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
            }
            return d;
        }

        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!mouseDown || dragging || e.LeftButton != MouseButtonState.Pressed)
            {
                return;
            }
            Point position = e.GetPosition(null);
            if (System.Math.Abs(position.X - startPoint.X) < SystemParameters.MinimumHorizontalDragDistance
                && System.Math.Abs(position.Y - startPoint.Y) < SystemParameters.MinimumVerticalDragDistance)
            {
                return;
            }
            mouseDown = false;
            // The move bubbles on to the enclosing sources; it is this one's.
            e.Handled = true;
            if (!draggable.DragStart(e.GetPosition(draggable.VisualSource)))
            {
                return;
            }
            dragging = true;
            try
            {
                DataObject data = new DataObject(typeof(IDraggable), draggable);
                System.Windows.DragDrop.DoDragDrop(element, data, DragDropEffects.Move | DragDropEffects.Copy | DragDropEffects.Link);
            }
            finally
            {
                dragging = false;
                draggable.UpdatePosition(false, new Point());
                draggable.DragFinished();
            }
        }

        private void OnGiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            // The position is taken relative to the visual source, as the drag point was.
            draggable.UpdatePosition(true, Mouse.GetPosition(draggable.VisualSource));
        }
    }
}
