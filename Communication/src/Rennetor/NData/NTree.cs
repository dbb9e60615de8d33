namespace Rennetor.NData
{
    public class NTree
    {
    }
}
