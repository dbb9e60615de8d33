namespace Rennetor.NData
{
    public class NAbstractContainer
    {
    }
}
