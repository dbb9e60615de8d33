namespace Rennetor.NData
{
    /// <summary>
    /// The dialog a main window is to show: a plain dialog, or a view shown as a dialog.
    /// </summary>
    public class NDialogContent
    {
        public NDialog Dialog { get; set; }

        public NDialogView DialogView { get; set; }

        public NDialog GetDialog()
        {
            return Dialog;
        }

        public bool HasDialog()
        {
            return Dialog != null || DialogView != null;
        }

        public bool IsDialogView()
        {
            return DialogView != null;
        }
    }
}
