namespace Rennetor.NData
{
    public class NMovedTreeItem
    {
    }
}
