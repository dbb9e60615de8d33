namespace Rennetor.NData
{
    public class NMessageDialog
    {
    }
}
