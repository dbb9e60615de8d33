namespace Rennetor.NData
{
    /// <summary>
    /// Model data the server returns to a recorded GUI script (an X file) that asked for it.
    /// </summary>
    public class NModelData
    {
    }
}
