namespace Rennetor.NData
{
    public class NDisconnectInfo
    {
    }
}
