namespace Rennetor.NData
{
    /// <summary>
    /// Runs a test function of a CAD link (0 close, 1 open, 2 save, 3 quit) on a path.
    /// </summary>
    public class NCadTestFunction : NCadOperation
    {
        public string LinkName { get; set; }

        public int TestFunc { get; set; }

        public string Path { get; set; }
    }
}
