namespace Rennetor.NData
{
    /// <summary>
    /// A label: its text, or its icon.
    /// </summary>
    public class NLabel : NWidget
    {
        public string Text { get; set; }

        public NIcon Icon { get; set; }
    }
}
