namespace IxteTia.Controls
{
    /// <summary>
    /// The model behind a multi-tree view, as the view's items ask it: the objects of the selected
    /// nodes (what a drag carries).
    /// </summary>
    public abstract class AbstractMultiTreeViewModel
    {
        public abstract string[] GetSelectionObjects();
    }
}
