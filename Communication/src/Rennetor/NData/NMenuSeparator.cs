namespace Rennetor.NData
{
    public class NMenuSeparator
    {
    }
}
