namespace Rennetor.NData
{
    /// <summary>
    /// An error of the server's to show.
    /// </summary>
    public class NErrorDialog : NDialog
    {
        public NException Exception { get; set; }
    }
}
