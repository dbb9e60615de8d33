namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// The operation of a drag: what a drop would do with the dragged objects. The name is sent to
    /// the back end and read back from its reply.
    /// </summary>
    public enum DragDropDetail
    {
        None,
        Move,
        Copy,
        Link
    }
}
