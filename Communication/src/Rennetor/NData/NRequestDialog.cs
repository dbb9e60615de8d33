namespace Rennetor.NData
{
    public class NRequestDialog
    {
    }
}
