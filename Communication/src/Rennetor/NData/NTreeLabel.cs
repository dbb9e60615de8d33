namespace Rennetor.NData
{
    /// <summary>
    /// The label of a tree item: its main text, identifier and additional text.
    /// </summary>
    public class NTreeLabel
    {
        public string MainText { get; set; }

        public string IdentifierText { get; set; }

        public string AdditionalText { get; set; }

        public bool Enabled { get; set; }

        public bool IsInteractive { get; set; }
    }
}
