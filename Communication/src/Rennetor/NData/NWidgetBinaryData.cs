namespace Rennetor.NData
{
    /// <summary>
    /// A bulk value of a widget change, sent apart in the argument codec, by its id.
    /// </summary>
    public class NWidgetBinaryData
    {
        public int WidgetBinaryID { get; set; }

        public byte[] Value { get; set; }
    }
}
