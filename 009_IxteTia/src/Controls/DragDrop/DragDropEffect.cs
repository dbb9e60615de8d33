/*
 * Pairs a drag-and-drop detail with the feedback to show for it.
 */
namespace IxteTia.Controls.DragDrop
{
    public struct DragDropEffect
    {
        public DragDropDetail Detail { get; set; }
        public DragDropFeedBack FeedBack { get; set; }

    }
}
