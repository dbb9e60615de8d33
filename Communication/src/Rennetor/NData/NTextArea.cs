/*
 * Carries a text area's settings as JSON data: Json.NET handles the public properties by their
 * names and, through JsonProperty, the three private style flags as Bold, Italic and MonoSpace,
 * which callers can only read through isBold, isItalic and isMonoSpace.
 */
using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// A text area: its text, size, scrolling and font style.
    /// </summary>
    public class NTextArea : NWidget
    {
        /// <summary>
        /// No member of this class assigns these flags, so they stay false unless deserialization
        /// fills them.
        /// </summary>
        [JsonProperty("Bold")]
        private bool bold;

        [JsonProperty("Italic")]
        private bool italic;

        [JsonProperty("MonoSpace")]
        private bool monoSpace;

        public string Text { get; set; }

        public int Width { get; set; }

        public int Height { get; set; }

        public int MaxCharacters { get; set; }

        public int TextAlignment { get; set; }

        public bool Editable { get; set; }

        public bool LineWrap { get; set; }

        public bool HorizontalScroll { get; set; }

        public bool VerticalScroll { get; set; }

        public bool ShowResizer { get; set; }

        public bool isBold()
        {
            return bold;
        }

        public bool isItalic()
        {
            return italic;
        }

        public bool isMonoSpace()
        {
            return monoSpace;
        }
    }
}
