namespace Rennetor.NData
{
    /// <summary>
    /// A label that opens its address when clicked.
    /// </summary>
    public class NHyperlink : NLabel
    {
        public string Url { get; set; }
    }
}
