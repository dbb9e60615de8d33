using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// An entry of a menu, tool bar or ribbon: an action, a separator, or a menu of its own. The JSON
    /// names the entry's class in "Type".
    /// </summary>
    [JsonConverter(typeof(NDataConverter))]
    public class NMenuItem
    {
        [JsonProperty("TargetGUI")]
        private bool targetGUI = true;

        public string Tag { get; set; }

        /// <summary>
        /// Whether the entry is disabled while the client is blocked.
        /// </summary>
        public bool IsToolBarItemToBeBlocked { get; set; }

        /// <summary>
        /// Whether the entry is shown in the client's GUI, as it is unless the server says it is only
        /// for a CAD host's.
        /// </summary>
        public bool IsTargetGUI()
        {
            return targetGUI;
        }
    }
}
