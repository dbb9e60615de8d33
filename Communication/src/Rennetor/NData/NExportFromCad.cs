namespace Rennetor.NData
{
    /// <summary>
    /// Exports the geometry of the CAD link's document, after setting its parameters.
    /// </summary>
    public class NExportFromCad : NCadOperation
    {
        public string LinkName { get; set; }

        public string CadIdsFilePath { get; set; }

        public bool NeedAllBodies { get; set; }

        public int ObjectTypeFilter { get; set; }

        public int AssocFlags { get; set; }

        public string[] ParamNames { get; set; }

        public string[] ParamValues { get; set; }
    }
}
