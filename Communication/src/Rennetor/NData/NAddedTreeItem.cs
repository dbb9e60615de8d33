namespace Rennetor.NData
{
    public class NAddedTreeItem
    {
    }
}
