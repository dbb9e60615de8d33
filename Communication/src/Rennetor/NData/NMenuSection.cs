namespace Rennetor.NData
{
    /// <summary>
    /// A titled section of a menu.
    /// </summary>
    public class NMenuSection : NMenuItemContainer
    {
        public string Text { get; set; }

        public NIcon Icon { get; set; }

        public bool IsEnabled { get; set; }

        public bool IsVisible { get; set; }
    }
}
