namespace Rennetor.NData
{
    public class NWidgetAdded
    {
    }
}
