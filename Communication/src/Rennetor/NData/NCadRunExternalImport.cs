namespace Rennetor.NData
{
    /// <summary>
    /// Runs an external CAD import program.
    /// </summary>
    public class NCadRunExternalImport : NCadOperation
    {
        public string ClientPath { get; set; }

        public string CadType { get; set; }

        public string ModelPath { get; set; }

        public string ModelSearchDir { get; set; }

        public string[] CadProp { get; set; }
    }
}
