using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// A tool bar: its menu, laid out across or down.
    /// </summary>
    public class NToolBar : NWidget
    {
        public enum ToolbarOrientation
        {
            HORIZONTAL,
            VERTICAL
        }

        [JsonProperty("Orientation")]
        private ToolbarOrientation orientation;

        public NMenu Menu { get; set; }

        public ToolbarOrientation getOrientation()
        {
            return orientation;
        }
    }
}
