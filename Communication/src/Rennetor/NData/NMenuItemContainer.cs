namespace Rennetor.NData
{
    public class NMenuItemContainer
    {
    }
}
