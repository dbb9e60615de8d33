namespace Rennetor.NData
{
    /// <summary>
    /// Ends a CAD link.
    /// </summary>
    public class NCadTerminate : NCadOperation
    {
        public string LinkName { get; set; }
    }
}
