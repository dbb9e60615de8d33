namespace Rennetor.NData
{
    /// <summary>
    /// An item added to a tree at the position among its siblings.
    /// </summary>
    public class NAddedTreeItem : NTreeItem
    {
        public int Position { get; set; }
    }
}
