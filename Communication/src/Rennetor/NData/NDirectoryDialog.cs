namespace Rennetor.NData
{
    public class NDirectoryDialog
    {
    }
}
