namespace Rennetor.NData
{
    /// <summary>
    /// Asks a CAD link whether it writes a CAD ids file.
    /// </summary>
    public class NUsesCadIdsFile : NCadOperation
    {
        public string LinkName { get; set; }
    }
}
