namespace Rennetor.NData
{
    /// <summary>
    /// A text area whose text is styled by its context (e.g. the log's or a code's).
    /// </summary>
    public class NStyledTextArea : NWidget
    {
        public string Text { get; set; }

        public string StyleContext { get; set; }

        public int Height { get; set; }

        public bool Editable { get; set; }

        public bool HorizontalScroll { get; set; }

        public bool VerticalScroll { get; set; }
    }
}
