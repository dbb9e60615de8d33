namespace Rennetor.NData
{
    /// <summary>
    /// Asks a CAD link for its geometry units.
    /// </summary>
    public class NGetCadGeomUnits : NCadOperation
    {
        public string LinkName { get; set; }
    }
}
