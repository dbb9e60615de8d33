namespace Rennetor.NData
{
    /// <summary>
    /// An item removed from a tree from the position among its siblings.
    /// </summary>
    public class NRemovedTreeItem : NTreeItem
    {
        public int Position { get; set; }
    }
}
