namespace Rennetor.NData
{
    public class NProgressInfo
    {
    }
}
