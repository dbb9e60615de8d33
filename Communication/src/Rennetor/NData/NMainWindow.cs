namespace Rennetor.NData
{
    public class NMainWindow
    {
    }
}
