namespace Rennetor.NData
{
    public class NTextArea
    {
    }
}
