namespace IxteTia.Controls.DragDrop
{
    /// <summary>
    /// The feedback a drop target shows while the mouse is over it, as the back end decides.
    /// </summary>
    public enum DragDropFeedBack
    {
        None,
        Before,
        After,
        Into
    }
}
