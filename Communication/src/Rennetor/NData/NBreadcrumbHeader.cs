namespace Rennetor.NData
{
    public class NBreadcrumbHeader
    {
    }
}
