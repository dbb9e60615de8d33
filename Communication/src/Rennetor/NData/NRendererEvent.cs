namespace Rennetor.NData
{
    public class NRendererEvent
    {
    }
}
