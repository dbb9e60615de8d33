namespace Rennetor.NData
{
    public class NAction
    {
    }
}
