namespace Rennetor.NData
{
    public class NModelData
    {
    }
}
