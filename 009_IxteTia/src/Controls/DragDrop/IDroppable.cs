/*
 * Declares what a drop target offers a drag and drop operation: the drag source type it accepts,
 * data and a tag naming the target, feedback it creates, updates and removes, and drag answers
 * that return an effect.
 */
using System;

namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// A control that can take a drop.
    /// </summary>
    public interface IDroppable
    {
        Type AllowedDragSourceType { get; }

        object DropTargetData { get; }

        string DropTargetTag { get; }

        void CreateFeedback();

        void UpdateFeedback(DragDropFeedBack feedback);

        void RemoveFeedback();

        DragDropEffect DragOver(DragDropStatus status);

        DragDropEffect DragOperationChanged(DragDropStatus status);

        void Drop(DragDropStatus status);
    }
}
