namespace Rennetor.NData
{
    /// <summary>
    /// Asks a CAD link for the information of the named parameters.
    /// </summary>
    public class NGetCadParamInfo : NCadOperation
    {
        public string LinkName { get; set; }

        public string[] InNames { get; set; }
    }
}
