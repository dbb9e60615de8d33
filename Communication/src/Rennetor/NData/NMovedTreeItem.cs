namespace Rennetor.NData
{
    /// <summary>
    /// An item moved among its siblings.
    /// </summary>
    public class NMovedTreeItem : NTreeItem
    {
        public int OldPosition { get; set; }

        public int NewPosition { get; set; }
    }
}
