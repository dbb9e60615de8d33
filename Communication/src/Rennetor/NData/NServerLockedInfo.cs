namespace Rennetor.NData
{
    /// <summary>
    /// Who holds the server when it is locked.
    /// </summary>
    public class NServerLockedInfo
    {
        public string HostName { get; set; }

        public string UserName { get; set; }
    }
}
