namespace Rennetor.NData
{
    public class NRemovedTreeItem
    {
    }
}
