namespace Rennetor.NData
{
    public class NTextField
    {
    }
}
