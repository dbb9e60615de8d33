namespace Rennetor.NData
{
    /// <summary>
    /// A model that another client changed.
    /// </summary>
    public class NConflict
    {
        public int ModelID { get; set; }
    }
}
