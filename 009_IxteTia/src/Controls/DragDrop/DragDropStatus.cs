/*
 * Pairs the mouse position during a drag with its drag-and-drop detail.
 */
namespace IxteTia.Controls.DragDrop
{
    public struct DragDropStatus
    {
        public DragDropMousePosition MousePosition { get; set; }
        public DragDropDetail Detail { get; set; }

    }
}
