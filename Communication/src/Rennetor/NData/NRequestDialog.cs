namespace Rennetor.NData
{
    /// <summary>
    /// A question answered by a line of text, with the text proposed.
    /// </summary>
    public class NRequestDialog : NDialog
    {
        public string Question { get; set; }

        public string DefaultString { get; set; }
    }
}
