namespace Rennetor.NData
{
    public class NView
    {
    }
}
