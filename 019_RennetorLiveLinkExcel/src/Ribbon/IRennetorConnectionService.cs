using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon {
    /// <summary>
    /// Gives access to the IModelUtil used for model requests together with
    /// server helper functions and the localisation.
    /// </summary>
    public interface IRennetorConnectionService : IRennetorConnectionServiceCore {
        /// <summary>
        /// The model utility through which all model requests go.
        /// </summary>
        IModelUtil ModelUtil { get; set; }
        /// <summary>
        /// When showerrordialog is true, an error dialog is shown if the server is not running.
        /// </summary>
        bool IsServerRunning(bool showerrordialog);
        ILocalisationResolver Localisation { get; set; }
    }
}
