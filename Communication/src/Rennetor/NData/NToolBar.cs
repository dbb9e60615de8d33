namespace Rennetor.NData
{
    public class NToolBar
    {
    }
}
