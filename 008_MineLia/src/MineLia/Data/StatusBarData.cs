using System;

namespace MineLia.Data
{
    /// <summary>
    /// What the main window's status bar shows, as the server sends it.
    /// </summary>
    public class StatusBarData
    {
        public Boolean ShowConnection { get; set; }
        public Boolean ShowMemory { get; set; }
        public Boolean ShowProgress { get; set; }
        public Boolean ShowProgressViewButton { get; set; }
        public Boolean ShowMouseInfo { get; set; }

        /// <summary>
        /// Whether the client's own memory is measured again.
        /// </summary>
        public Boolean UpdateClientMemory { get; set; }

        /// <summary>
        /// The server's memory, used and total; null when the server sent none.
        /// </summary>
        public String[] ServerMemory { get; set; }

        public String ServerMemoryTooltip { get; set; }

        /// <summary>
        /// The labels before the client's and the server's memory.
        /// </summary>
        public String ClientString { get; set; }
        public String ServerString { get; set; }
    }
}
