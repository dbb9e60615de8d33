namespace Rennetor.NData
{
    public class NDialog
    {
    }
}
