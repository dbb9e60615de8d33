namespace Rennetor.NData
{
    public class NIcon
    {
    }
}
