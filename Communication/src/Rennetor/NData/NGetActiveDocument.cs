namespace Rennetor.NData
{
    /// <summary>
    /// Asks a CAD link for its active document.
    /// </summary>
    public class NGetActiveDocument : NCadOperation
    {
        public string LinkName { get; set; }
    }
}
