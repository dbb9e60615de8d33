namespace Rennetor.NData
{
    /// <summary>
    /// A message to show.
    /// </summary>
    public class NMessageDialog : NDialog
    {
        public string Message { get; set; }
    }
}
