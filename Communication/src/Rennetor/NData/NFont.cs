namespace Rennetor.NData
{
    public class NFont
    {
    }
}
