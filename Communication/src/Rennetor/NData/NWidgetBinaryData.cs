namespace Rennetor.NData
{
    public class NWidgetBinaryData
    {
    }
}
