using System;
using System.Windows;

namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// A control that can be the source of a drag.
    /// </summary>
    public interface IDraggable
    {
        Type DragSourceType { get; }

        UIElement VisualSource { get; }

        /// <summary>
        /// Called when the mouse has moved far enough with the button down; false refuses the
        /// drag.
        /// </summary>
        bool DragStart(Point dragPoint);

        void UpdatePosition(bool visible, Point mousePoint);

        void DragFinished();
    }
}
