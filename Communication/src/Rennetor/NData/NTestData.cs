namespace Rennetor.NData
{
    /// <summary>
    /// Data the server returns for a GUI test.
    /// </summary>
    public class NTestData
    {
        public NModelData ModelData { get; set; }
    }
}
