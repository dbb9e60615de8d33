namespace Rennetor.NData
{
    public class NLayoutInfo
    {
    }
}
