namespace Rennetor.NData
{
    /// <summary>
    /// A separator between a menu's entries, with an optional title.
    /// </summary>
    public class NMenuSeparator : NMenuItem
    {
        public string Text { get; set; }
    }
}
