namespace Rennetor.NData
{
    /// <summary>
    /// An error as the server sends it: its message as a locale key.
    /// </summary>
    public class NException
    {
        public string Message { get; set; }
    }
}
