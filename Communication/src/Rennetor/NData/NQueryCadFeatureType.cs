namespace Rennetor.NData
{
    /// <summary>
    /// Asks a CAD link for the type of one of its features.
    /// </summary>
    public class NQueryCadFeatureType : NCadOperation
    {
        public string LinkName { get; set; }

        public string CadFeature { get; set; }
    }
}
