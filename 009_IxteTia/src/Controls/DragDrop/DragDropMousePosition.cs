namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// Where the mouse is over a drop target: its upper quarter, its middle or its lower quarter.
    /// </summary>
    public enum DragDropMousePosition
    {
        Top,
        Middle,
        Bottom
    }
}
