namespace Rennetor.NData
{
    public class NTreeItem
    {
    }
}
