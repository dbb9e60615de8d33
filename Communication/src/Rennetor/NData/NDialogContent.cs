using Newtonsoft.Json;

namespace Rennetor.NData
{
    /// <summary>
    /// The dialog a main window is to show: a plain dialog, or a view shown as a dialog.
    /// </summary>
    public class NDialogContent
    {
        [JsonProperty("Dialog")]
        private NDialog dialog;

        public NDialogView DialogView { get; set; }

        public NDialog GetDialog()
        {
            return dialog;
        }

        public bool HasDialog()
        {
            return dialog != null || DialogView != null;
        }

        public bool IsDialogView()
        {
            return DialogView != null;
        }
    }
}
