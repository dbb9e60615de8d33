namespace Rennetor.NData
{
    /// <summary>
    /// A view shown as a dialog.
    /// </summary>
    public class NDialogView
    {
        public NView View { get; set; }
    }
}
