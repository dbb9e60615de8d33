namespace Rennetor.NData
{
    /// <summary>
    /// Who holds the server when it is locked: the host and user, the session, and the command
    /// it runs.
    /// </summary>
    public class NServerLockedInfo
    {
        public string HostName { get; set; }

        public string UserName { get; set; }

        public string Session { get; set; }

        public string RunningCommand { get; set; }
    }
}
