namespace Rennetor.NData
{
    public class NFixedLayoutInfo
    {
    }
}
