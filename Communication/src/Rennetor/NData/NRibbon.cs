namespace Rennetor.NData
{
    public class NRibbon
    {
    }
}
