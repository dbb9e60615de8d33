namespace Rennetor.NData
{
    public class NListBoxDelta
    {
    }
}
