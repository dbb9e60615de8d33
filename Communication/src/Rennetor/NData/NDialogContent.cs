namespace Rennetor.NData
{
    public class NDialogContent
    {
    }
}
