using System;
using VelteLix.Engine;
using ExcelAddIn1.Interfaces;
using COM = Microsoft.Office.Interop.Excel;
using System.Windows.Controls;
using System.Windows.Data;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    using System.Windows.Forms;

    /// <summary>
    /// Initializes the <see cref="ProgressDialogView"/>.
    /// </summary>
    public class ProgressDialogController : IProgressDialogController
    {
        #region Private fields

        private readonly IProgressDialogView _View;
        private readonly IRennetorServerService _Service;

        #endregion

        #region Constructor

        /// <summary>
        /// Controller Constructor
        /// </summary>
        /// <param name="view">Progress dialog view for controller binding.</param>
        /// <param name="serverService">Server service which reports the progress.</param>
        public ProgressDialogController(IProgressDialogView view, IRennetorServerService serverService)
        {
            if (view == null)
            {
                throw new ArgumentNullException("view");
            }

            if (serverService == null)
            {
                throw new ArgumentNullException("serverService");
            }

            _View    = view;
            _Service = serverService;
            // The subscription keeps this controller reachable from the service. DeregisterEvents
            // must be called when the dialog closes, or later progress updates still reach a
            // closed view.
            _Service.ProgressChanged += OnProgressChanged;

			// Bind runs after the subscription, so any progress reported from this point is also
			// forwarded to the view.
			Bind();
        }

        #endregion

        #region Public event handlers

        /// <summary>
        /// Binding of the view with the controller.
        /// </summary>
        public void Bind()
        {
            // The service must be a RennetorServerService. The cast gives null for other
            // implementations, and reading the first property then throws.
            var command       = _Service as RennetorServerService;
            _View.Title       = command.Title;
            _View.FormIcon    = command.FormIcon;
            _View.LabelText   = command.LabelText;
            _View.ProgressBarValue = command.ProgressBarValue;
        }

        /// <summary>
        /// Method which is called after each server update.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        public void OnProgressChanged(object sender, EventArgs e)
        {
            // Only the progress value is refreshed on each update. Title, icon and label keep the
            // values set in Bind.
            var command       = _Service as RennetorServerService;
            _View.ProgressBarValue = command.ProgressBarValue;
        }
        /// <summary>
        /// This removes the handler added in the constructor. Calling it twice is harmless, because
        /// removing an absent handler does nothing.
        /// </summary>
        public void DeregisterEvents()
        {
            _Service.ProgressChanged -= OnProgressChanged;
        }
        #endregion
    }
}
