/*
 * Runs the ribbon command that lets the user pick models on the server and unload them. Execute
 * loads the display list through the base class and stops with a message if there is none.
 * Otherwise it builds the multi-select form, points OnOk at the removal routine and hands the form
 * and this object to a controller, then shows the form modally. The removal looks up each chosen
 * entry's tag, removes it, then re-reads the server tags to see whether any remain. The dialog
 * service is disposed and cleared when Execute ends.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class ModelRemoveApplicationsFromServer : 
    ModelApplicationFromServerBase, ICommand
    {
        /// <summary>
        /// The getter ignores _TitleLabel and returns the localized, capitalized unload title, or
        /// empty when there is no resolver.
        /// </summary>
        public override string TitleLabel
        {
            get
            {
                if (_localisation == null)
                    return string.Empty;

                return _localisation.LocalizeAndCapitalize(
                    "Unload_models", false);
            }
            set
            {
                _TitleLabel = value;
            }
        }

        public override string ModelListLabel
        {
            get
            {
                if (_localisation == null)
                    return string.Empty;

                // A colon is appended after the localized label text.
                return _localisation.Localize("Models_to_unload") + ":";
            }
            set
            {
                _ModelListLabel = value;
            }
        }

        public ModelRemoveApplicationsFromServer(
            IRibbonServiceBuilder builder,
            ILiveLinkRibbon ribbon,
            IExcelAddinGlobals globals,
            IExcelAddinSettings settings) 
            : base(builder, ribbon, globals, settings)
        {
            // Unloading accepts several models at once, so the form is asked to allow
            // multi-select.
            IsMultiSelect = true;
        }

        public void Execute()
        {
            try
            {
                string[] tags;
                try
                {
                    tags = PopulateAvailableModels();
                    if (!tags.Any())
                    {
                        Debug.WriteLine("No models in server");
                        _dialog.ShowMessageBox(_localisation.Localize(
                            "There_are_no_models_to_unload_Only_models_not_in_use_by_another_client_are_possible_to_unload"), 
                            _localisation.LocalizeAndCapitalize("Unload_models", false));
                        return;
                    }

                    var removeApplicationsDialog = 
                        new ApplicationsOnServerForm(this, "llexcelribbon_unloadmodel");
                    // OnOk is set before the form is shown, so confirming works against this
                    // form's current selection.
                    OnOk = () => RemoveSelectedApplications(
                        removeApplicationsDialog);

                    var controller = 
                        new ModelApplicationsFromServerController(
                            removeApplicationsDialog, this);
                    
                    // ShowDialog blocks until the form closes, so anything run while it is open
                    // still finds _dialog alive; the finally block runs only after this returns.
                    removeApplicationsDialog.ShowDialog();
                }
                catch (Exception exception)
                {
                    _dialog.ShowErrorDialog(exception);
                }
            }
            finally
            {
                if (_dialog != null)
                {
                    // Clearing the field after Dispose means a later pass through this block skips
                    // a second Dispose.
                    _dialog.Dispose();
                    _dialog = null;
                }
            }
        }

        private void RemoveSelectedApplications(
            ApplicationsOnServerForm removeApplicationsDialog)
        {
            try
            {
                string[] selectedApplications = 
                    removeApplicationsDialog.GetSelectedApplications();
                // With an empty selection the form stays open, because Close is called only inside
                // this branch.
                if (selectedApplications.Any())
                {
                    var failedTags = new List<string>();
                    foreach (string selectedApplication in selectedApplications)
                    {
                        // A display string missing from the map throws KeyNotFoundException, which
                        // the catch below shows as an error before closing the form.
                        string tag = _modelsOnServer[selectedApplication];
                        _modelUtil.Remove(tag);
                        // Every selected tag is recorded whatever Remove did, and the list is
                        // checked against the server afterwards.
                        failedTags.Add(tag);
                    }

                    string[] tags = _modelUtil.Tags();
                    // Example: after selecting tags A and B, a re-read that returns [B, C] shows
                    // the error, because B is still listed.
                    if (failedTags.Any(tag => tags.Contains(tag)))
                    {
                        string message = _localisation.LocalizeError(
                            "Failed_to_remove_applications");
                        _dialog.ShowErrorDialog(message);
                    }

                    removeApplicationsDialog.Close();
                }
            }
            catch (Exception exception)
            {
                // On any exception from lookup, removal or re-reading, the form is still closed
                // after the error is shown.
                _dialog.ShowErrorDialog(exception);
                removeApplicationsDialog.Close();
            }
        }
    }
}
