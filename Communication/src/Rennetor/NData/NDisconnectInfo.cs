namespace Rennetor.NData
{
    /// <summary>
    /// What a client reconnecting to a new back end restores: the model to open again and the
    /// licences it held.
    /// </summary>
    public class NDisconnectInfo
    {
        public string ModelPath { get; set; }

        public string[] Licenses { get; set; }

        public string[] BlockedLicenses { get; set; }

        public string[] NoTestLicenses { get; set; }
    }
}
