namespace Rennetor.NData
{
    public class NMenuSection
    {
    }
}
