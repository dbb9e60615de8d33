namespace Rennetor.NData
{
    public class NMenu
    {
    }
}
