namespace Rennetor.NData
{
    public class NPerspective
    {
    }
}
