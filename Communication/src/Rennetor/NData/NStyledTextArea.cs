namespace Rennetor.NData
{
    public class NStyledTextArea
    {
    }
}
