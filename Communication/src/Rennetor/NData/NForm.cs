namespace Rennetor.NData
{
    public class NForm
    {
    }
}
