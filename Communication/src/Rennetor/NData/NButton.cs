namespace Rennetor.NData
{
    /// <summary>
    /// A push button: its text or icon, shown large (the large icon beside the text) or small.
    /// </summary>
    public class NButton : NWidget
    {
        public string Text { get; set; }

        public NIcon Icon { get; set; }

        public bool BigButton { get; set; }
    }
}
