namespace Rennetor.NData
{
    public class NSection
    {
    }
}
