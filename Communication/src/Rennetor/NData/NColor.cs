namespace Rennetor.NData
{
    public class NColor
    {
    }
}
