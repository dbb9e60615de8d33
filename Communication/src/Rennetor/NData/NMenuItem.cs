namespace Rennetor.NData
{
    public class NMenuItem
    {
    }
}
