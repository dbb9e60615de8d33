namespace Rennetor.NData
{
    public class NFileDialog
    {
    }
}
