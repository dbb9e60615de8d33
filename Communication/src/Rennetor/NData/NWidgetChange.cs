namespace Rennetor.NData
{
    public class NWidgetChange
    {
    }
}
