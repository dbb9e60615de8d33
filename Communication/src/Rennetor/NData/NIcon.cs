namespace Rennetor.NData
{
    /// <summary>
    /// An icon by its name among the client's icons.
    /// </summary>
    public class NIcon
    {
        public string Name { get; set; }
    }
}
