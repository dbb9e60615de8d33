namespace Rennetor.NData
{
    public class NMenuWithAction
    {
    }
}
