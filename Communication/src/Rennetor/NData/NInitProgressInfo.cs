namespace Rennetor.NData
{
    public class NInitProgressInfo
    {
    }
}
