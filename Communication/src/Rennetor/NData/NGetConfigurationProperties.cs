namespace Rennetor.NData
{
    /// <summary>
    /// Asks a CAD link for its configuration properties.
    /// </summary>
    public class NGetConfigurationProperties : NCadOperation
    {
        public string LinkName { get; set; }
    }
}
