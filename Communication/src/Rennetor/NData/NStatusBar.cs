namespace Rennetor.NData
{
    /// <summary>
    /// What the status bar shows: the connection, the memory of the server (two figures) and of
    /// the client, the progress and the mouse information.
    /// </summary>
    public class NStatusBar
    {
        public bool ShowConnection { get; set; }

        public bool ShowMemory { get; set; }

        public bool ShowProgress { get; set; }

        public bool ShowProgressViewButton { get; set; }

        public bool ShowMouseInfo { get; set; }

        public string[] ServerMemory { get; set; }

        public string ServerMemoryTooltip { get; set; }

        public string ServerString { get; set; }

        public string ClientString { get; set; }

        public bool UpdateClientMemory { get; set; }
    }
}
