namespace Rennetor.NData
{
    /// <summary>
    /// Asks a CAD link for the version of one of its features.
    /// </summary>
    public class NQueryCadFeatureVersion : NCadOperation
    {
        public string LinkName { get; set; }

        public string CadFeature { get; set; }
    }
}
