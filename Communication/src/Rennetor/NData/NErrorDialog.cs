namespace Rennetor.NData
{
    public class NErrorDialog
    {
    }
}
