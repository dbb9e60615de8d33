namespace Rennetor.NData
{
    public class NWidget
    {
    }
}
