/*
 * Fills a view that lists the models on the server. The constructor rejects a null view or
 * command, stores both and then calls Bind. Bind copies the title, button texts, list label,
 * available models and multi-select flag from the command onto the view. It also passes the
 * command's OnOk value to the view's OnOK.
 */
using System;
using VelteLix.Engine;
using ExcelAddIn1.Interfaces;
using COM = Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{

    /// <summary>
    /// Initializes the <see cref="ModelApplicationsFromServerView"/>.
    /// </summary>
    internal class ModelApplicationsFromServerController
    {
        #region Private fields

        private readonly IModelApplicationsOnServerView _applicationsFromServerView;
        private readonly ICommand _command;

        #endregion

        #region Constructor

        /// <summary>
        /// Model applications controller Constructor
        /// </summary>
        /// <param name="applicationsFromServerView">Models from server view for controller binding.</param>
        /// <param name="command">Logic behind the models from server view.</param>
        public ModelApplicationsFromServerController(IModelApplicationsOnServerView applicationsFromServerView, ICommand command)
        {
            if (applicationsFromServerView == null)
            {
                throw new ArgumentNullException("applicationsFromServerView");
            }

            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _command = command;
            _applicationsFromServerView = applicationsFromServerView;
            // Called only after both fields are set, since Bind reads them.
            Bind();
        }

        #endregion

        #region Public event handlers

        /// <summary>
        /// Binding of the view with the controller.
        /// </summary>
        public void Bind()
        {
            // The command must derive from ModelApplicationFromServerBase; otherwise the cast
            // gives null and reading TitleLabel throws.
            var command = _command as ModelApplicationFromServerBase;

            _applicationsFromServerView.TitleLabel       = command.TitleLabel;
            _applicationsFromServerView.OkText           = command.OkText;
            _applicationsFromServerView.CancelText       = command.CancelText;
            _applicationsFromServerView.ModelListLabel   = command.ModelListLabel;
            // These values are read once here; if the command later assigns new ones, Bind must
            // run again for the view to get them.
            _applicationsFromServerView.AvailableModels  = command.AvailableModels;
            _applicationsFromServerView.IsMultiSelect    = command.IsMultiSelect;
            _applicationsFromServerView.OnOK             = command.OnOk;            
        }
        #endregion
    }
}
