using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// An event of the licence server's connection, and whether this client and others are running
    /// with a licence and may recover it.
    /// </summary>
    public class NLicenseConnection
    {
        public enum EventType
        {
            LOST,
            SHUTDOWN,
            RECONNECTED,
            AUTOSAVE_SUCCESS,
            AUTOSAVE_FAIL
        }

        [JsonProperty("EventType")]
        private EventType eventType;

        public bool RunningSelf { get; set; }

        public bool RunningOther { get; set; }

        public bool HasRecovery { get; set; }

        public EventType GetEventType()
        {
            return eventType;
        }
    }
}
