using System.Collections.Generic;
using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// A progress to show: where, its message, work done (below 0 while unknown) and the details of
    /// its levels, the cancel button, and the progress window's title.
    /// </summary>
    public class NProgressInfo
    {
        [JsonProperty("ProgressTarget")]
        private ProgressTarget progressTarget;

        public string Message { get; set; }

        public double Work { get; set; }

        public string WindowTitle { get; set; }

        public string[] DetailHeaders { get; set; }

        /// <summary>
        /// The messages of each level of detail, and which levels are shown.
        /// </summary>
        public List<string[]> DetailLevels { get; set; }

        public bool[] DetailLevelEnabled { get; set; }

        public bool CancelVisible { get; set; }

        public bool CancelEnabled { get; set; }

        public string CancelTooltip { get; set; }

        public bool FakeModal { get; set; }

        public bool FullCloseUserProgress { get; set; }

        /// <summary>
        /// The progress widget the progress is shown in, where it has one.
        /// </summary>
        public string PWViewContainer { get; set; }

        public string PWPathTag { get; set; }

        public ProgressTarget ProgressTarget()
        {
            return progressTarget;
        }
    }
}
