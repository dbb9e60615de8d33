namespace Rennetor.NData
{
    public class NPaintable
    {
    }
}
