/*
 * Fills a backstage status view from a command. The constructor rejects a null view or command,
 * stores both and calls Bind at once, so the view is filled as soon as the controller exists. Bind
 * copies table data, texts, images, button and the port and server labels from the command onto
 * the view. Calling Bind again refreshes the view from the command's current values.
 */
using System;
using VelteLix.Engine;
using ExcelAddIn1.Interfaces;
using COM = Microsoft.Office.Interop.Excel;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Initializes the backstage status view.
    /// </summary>
    public class BackstageStatusController : IFormController
    {
        #region Private fields
        private readonly IStatusView   _Status;
        private readonly ICommand      _Command;
        #endregion

        #region Constructor

        /// <summary>
        /// Controller Constructor
        /// </summary>
        /// <param name="status">Backstage status view for controller binding.</param>
        /// <param name="command">Logic behind the backstage status view.</param>
        public BackstageStatusController(IStatusView status, ICommand command)
        {
            if (status == null)
            {
                throw new ArgumentNullException("status");
            }

            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            _Status = status;
            _Command = command;
            
            // Runs last because Bind reads both fields; calling it before they are assigned would
            // leave it with nulls.
            Bind();
        }

        #endregion

        #region Public event handlers

        /// <summary>
        /// Binding of the view with the controller.
        /// </summary>
        public void Bind()
        {
            // The command must be a ModelBackstageStatus; for any other ICommand the cast gives
            // null and the next line throws.
            var command            = _Command as ModelBackstageStatus;
            _Status.TableData      = command.GetStatusData();
            _Status.Title          = command.Title;
            _Status.Description    = command.Description;
            _Status.Image          = command.Image;
            _Status.FormIcon       = command.FormIcon;
            _Status.Label          = command.Label;
            _Status.OkButton       = command.OkButton;
            _Status.PortLabel      = command.GetPortLabel();
            _Status.ServerLabel    = command.GetServerLabel();
           
        }
        #endregion
    }
}
