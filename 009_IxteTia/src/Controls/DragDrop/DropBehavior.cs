/*
 * Hooks DragEnter, DragOver, DragLeave and Drop on an element that must also implement IDroppable,
 * and turns each WPF drag event into a DragDropStatus passed to it. The status holds the
 * operation, read from Ctrl and Shift, and the vertical zone of the mouse. The IDroppable's reply,
 * a DragDropEffect, sets the feedback and the WPF Effects. The last status and effect are kept so
 * that repeated DragOver events with no change reuse the previous effect without asking again, and
 * the over flag marks a drag in progress until leave or drop.
 */
using System.Windows;

namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// Makes a control a drop target for drags whose source type it allows. While a drag is over
    /// the control it shows the feedback that the back end answers for the operation and the mouse
    /// position; a change of operation (a modifier key) is reported on its own.
    /// </summary>
    public class DropBehavior
    {
        private readonly FrameworkElement element;
        private readonly IDroppable droppable;
        private DragDropStatus lastStatus;
        private DragDropEffect lastEffect;
        private bool over;

        public DropBehavior(FrameworkElement element)
        {
            this.element = element;
            // The cast throws InvalidCastException in the constructor if the element does not
            // implement IDroppable.
            this.droppable = (IDroppable)element;
            element.AllowDrop = true;
            element.DragEnter += OnDragEnter;
            element.DragOver += OnDragOver;
            element.DragLeave += OnDragLeave;
            element.Drop += OnDrop;
        }

        private bool Accepts(DragEventArgs e)
        {
            IDraggable source = e.Data.GetData(typeof(IDraggable)) as IDraggable;
            // Only data stored under the IDraggable type is accepted; any other drag data yields
            // null and is refused, as is a source type not assignable to the allowed one.
            return source != null && droppable.AllowedDragSourceType.IsAssignableFrom(source.DragSourceType);
        }

        private DragDropStatus GetStatus(DragEventArgs e)
        {
            DragDropStatus status = new DragDropStatus();
            bool ctrl = (e.KeyStates & DragDropKeyStates.ControlKey) != 0;
            bool shift = (e.KeyStates & DragDropKeyStates.ShiftKey) != 0;
            // Ctrl with Shift gives Link, Ctrl alone Copy, and anything else, Shift alone or no
            // key, gives Move.
            if (ctrl && shift)
            {
                status.Detail = DragDropDetail.Link;
            }
            else if (ctrl)
            {
                status.Detail = DragDropDetail.Copy;
            }
            else
            {
                status.Detail = DragDropDetail.Move;
            }
            double y = e.GetPosition(element).Y;
            double height = element.ActualHeight;
            // Top and bottom quarters: with ActualHeight 40, y 5 is Top and y 35 is Bottom, while
            // y from 10 through 30 is Middle, so the boundaries themselves fall in Middle.
            if (y < height / 4)
            {
                status.MousePosition = DragDropMousePosition.Top;
            }
            else if (y > height * 3 / 4)
            {
                status.MousePosition = DragDropMousePosition.Bottom;
            }
            else
            {
                status.MousePosition = DragDropMousePosition.Middle;
            }
            return status;
        }

        private static DragDropEffects ToEffects(DragDropDetail detail)
        {
            switch (detail)
            {
                case DragDropDetail.Move: return DragDropEffects.Move;
                case DragDropDetail.Copy: return DragDropEffects.Copy;
                case DragDropDetail.Link: return DragDropEffects.Link;
                default: return DragDropEffects.None;
            }
        }

        private void Apply(DragEventArgs e, DragDropEffect effect)
        {
            // Stored so that an unchanged DragOver and the later Drop can use it without another
            // call to the IDroppable.
            lastEffect = effect;
            droppable.UpdateFeedback(effect.FeedBack);
            e.Effects = ToEffects(effect.Detail);
            e.Handled = true;
        }

        private void OnDragEnter(object sender, DragEventArgs e)
        {
            if (!Accepts(e))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            over = true;
            droppable.CreateFeedback();
            lastStatus = GetStatus(e);
            Apply(e, droppable.DragOver(lastStatus));
        }

        private void OnDragOver(object sender, DragEventArgs e)
        {
            if (!Accepts(e))
            {
                e.Effects = DragDropEffects.None;
                e.Handled = true;
                return;
            }
            // A DragOver arriving while over is false is handled as an enter, so the feedback is
            // created before any update.
            if (!over)
            {
                OnDragEnter(sender, e);
                return;
            }
            DragDropStatus status = GetStatus(e);
            // An operation change takes precedence over a zone change; if both change in one
            // event, only DragOperationChanged is called, with the new zone inside the status.
            if (status.Detail != lastStatus.Detail)
            {
                lastStatus = status;
                Apply(e, droppable.DragOperationChanged(status));
            }
            else if (status.MousePosition != lastStatus.MousePosition)
            {
                lastStatus = status;
                Apply(e, droppable.DragOver(status));
            }
            else
            {
                // Nothing changed, so the stored effect is reported again without calling the
                // IDroppable.
                e.Effects = ToEffects(lastEffect.Detail);
                e.Handled = true;
            }
        }

        private void OnDragLeave(object sender, DragEventArgs e)
        {
            // Clearing over makes a later DragOver go through OnDragEnter and create the feedback
            // again.
            over = false;
            droppable.RemoveFeedback();
            e.Handled = true;
        }

        private void OnDrop(object sender, DragEventArgs e)
        {
            // Cleared before the Accepts check, so even a refused drop ends the drag state.
            over = false;
            if (!Accepts(e))
            {
                return;
            }
            e.Handled = true;
            DragDropStatus status = GetStatus(e);
            // A drop whose last reply was None only removes the feedback; otherwise the IDroppable
            // gets a fresh status read at the drop point, not lastStatus.
            if (lastEffect.Detail == DragDropDetail.None)
            {
                droppable.RemoveFeedback();
                return;
            }
            droppable.Drop(status);
        }
    }
}
