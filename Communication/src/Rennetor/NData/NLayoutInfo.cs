using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// Where a widget sits in its grid and how it fills its cell.
    /// </summary>
    public class NLayoutInfo
    {
        public enum SizePolicy
        {
            PREFERRED,
            FIXED,
            FILL_HOR,
            FILL_VER,
            FILL_BOTH,
            IGNORE
        }

        public enum HorizontalAlignment
        {
            FILL,
            LEFT_ALIGNMENT,
            HCENTER_ALIGNMENT,
            RIGHT_ALIGNMENT
        }

        public enum VerticalAlignment
        {
            FILL,
            TOP_ALIGNMENT,
            VCENTER_ALIGNMENT,
            BOTTOM_ALIGNMENT
        }

        [JsonProperty("FillPolicy")]
        private SizePolicy fillPolicy;

        [JsonProperty("HorizontalAlignment")]
        private HorizontalAlignment horizontalAlignment;

        [JsonProperty("VerticalAlignment")]
        private VerticalAlignment verticalAlignment;

        public int Row { get; set; }

        public int Column { get; set; }

        public int RowSpan { get; set; }

        public int ColumnSpan { get; set; }

        public int HorizontalMargin { get; set; }

        public int VerticalMargin { get; set; }

        /// <summary>
        /// The directions the widget fills its cell in: "H", "V" or "B" (both).
        /// </summary>
        public string Fill { get; set; }

        /// <summary>
        /// The directions the widget's cell grows in: "H", "V" or "B" (both).
        /// </summary>
        public string Grow { get; set; }

        public SizePolicy FillPolicy()
        {
            return fillPolicy;
        }

        public HorizontalAlignment getHorizontalAlignment()
        {
            return horizontalAlignment;
        }

        public VerticalAlignment getVerticalAlignment()
        {
            return verticalAlignment;
        }
    }
}
