namespace Rennetor.SolidEdgeAddIn.Constants
{
    /// <summary>
    /// The Solid Edge environments that get the RENNETOR command bar; each name is also the
    /// document type under which a command button keeps its events.
    /// </summary>
    public static class EnvironmentNames
    {
        public static readonly string[] All = { "Part", "DMPart", "Assembly", "SheetMetal", "DMSheetMetal" };
    }
}
