namespace Rennetor.NData
{
    public class NTreeLabel
    {
    }
}
