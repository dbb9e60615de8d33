namespace Rennetor.NData
{
    /// <summary>
    /// Selects the document a CAD link works on.
    /// </summary>
    public class NSelectDocument : NCadOperation
    {
        public string LinkName { get; set; }

        public string[] Doc { get; set; }
    }
}
