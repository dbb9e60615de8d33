namespace Rennetor.NData
{
    /// <summary>
    /// Asks for the CAD links found on the client, with the operation ids already in use.
    /// </summary>
    public class NCadGetDynamicOps : NCadOperation
    {
        public string[] UsedOperationIDs { get; set; }
    }
}
