namespace Rennetor.NData
{
    public class NHTMLTextFormat
    {
    }
}
