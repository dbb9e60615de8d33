namespace Rennetor.NData
{
    /// <summary>
    /// A run of formatted text: its text and style, and a line break before it.
    /// </summary>
    public class NHTMLTextFormat
    {
        public string Text { get; set; }

        public bool Br { get; set; }

        public bool Bold { get; set; }

        public bool Italic { get; set; }

        public bool Sub { get; set; }

        public bool Sup { get; set; }

        /// <summary>
        /// Whether the text is in the symbol font.
        /// </summary>
        public bool Symb { get; set; }

        public bool Center { get; set; }

        public NColor Color { get; set; }

        public NColor BgColor { get; set; }
    }
}
