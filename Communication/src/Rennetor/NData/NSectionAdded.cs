namespace Rennetor.NData
{
    public class NSectionAdded
    {
    }
}
