/*
 * Loads a model that the user picks from the models listed on the server into the active workbook.
 * Execute checks that a workbook is active, fills the list of available models and shows a message
 * and stops when the list is empty. Otherwise it opens a modal selection form and points OnOk at
 * ImportSelectedApplication. That method first asks whether the current model should be kept,
 * saved or overwritten, then loads the chosen model and its image. The shared _dialog service is
 * used throughout the dialog's lifetime and is disposed when Execute ends.
 */
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Microsoft.Office.Interop.Excel;
using System;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    public class ModelImportApplicationFromServer : ModelApplicationFromServerBase, ICommand
    {
        private readonly IFileNameCommentResolver _FileNameCommentResolver;
        private readonly IModelFileLockResolver _modelFileLockResolver;
        private readonly IModelFileSelector _modelFileSelector;
        private readonly IModelImageLoader _ModelImageLoader;
        private readonly IModelLoader _modelLoader;
        private readonly IExcelRangeUtil _rangeUtil;
        /// <summary>
        /// The getter rebuilds the text from localisation on every read and returns an empty string
        /// while no localisation is available. A value passed to the setter is stored in
        /// _TitleLabel but is not read by this getter.
        /// </summary>
        public override string TitleLabel
        {
            get
            {
                if (this._localisation == null) return string.Empty;
                return this._localisation.LocalizeAndCapitalize("Load_model");
            }
            set
            {
                this._TitleLabel = value;
            }
        }
        public override string ModelListLabel
        {
            get
            {
                if (this._localisation == null) return string.Empty;
                return this._localisation.Localize("Model_to_load") + ":";
            }
            set
            {
                this._ModelListLabel = value;
            }
        }
        /// <summary>
        /// Execute replaces this with a closure bound to the form it has just created, so each run
        /// imports from its own dialog.
        /// </summary>
        public override Action OnOk { get; set; }
        public ModelImportApplicationFromServer(IRibbonServiceBuilder builder, ILiveLinkRibbon ribbon, IExcelAddinGlobals globals, IExcelAddinSettings settings)
            : base(builder, ribbon, globals, settings)
        {
            _modelLoader = _builder.CreateModelLoader(_ribbon);
            _FileNameCommentResolver = _builder.CreateFileNameCommentResolver();
            _ModelImageLoader = _builder.CreateModelImageLoader();
            _rangeUtil = _builder.CreateExcelRangeUtil();
            _modelFileSelector = _builder.CreateModelFileSelector();
            _modelFileLockResolver = _builder.CreateModelFileLockResolver();
            // Only one model can be chosen, so ImportSelectedApplication reads just the first
            // selected entry.
            this.IsMultiSelect = false;
        }

        public void Execute()
        {
            try
            {
                Debug.WriteLine("model_import_Click");
                if (!CheckIfWorkbookIsActive())
                {
                    return;
                }
                var availableModels = PopulateAvailableModels();
                if (!availableModels.Any())
                {
                    Debug.WriteLine("No models in server");
                    _dialog.ShowMessageBox(_localisation.Localize("There_are_no_models_to_load"), _localisation.LocalizeAndCapitalize("Load_model"));
                    return;
                }
                var importApplicationsDialog = new ApplicationsOnServerForm(this, "llexcelribbon_loadmodel");
                OnOk = () => {
                    ImportSelectedApplication(importApplicationsDialog);
                };
                new ModelApplicationsFromServerController(importApplicationsDialog, this);
                // ShowDialog blocks until the form closes. OnOk therefore runs inside this call,
                // while _dialog has not yet been disposed by the finally block.
                importApplicationsDialog.ShowDialog();
            }
            catch (System.Exception exception)
            {
                _dialog.ShowErrorDialog(exception);
            }
            finally
            {
                // _dialog is disposed and cleared after every run, whether the form was cancelled,
                // a model was imported or an exception was shown.
                if (_dialog != null)
                {
                    _dialog.Dispose();
                    _dialog = null;
                }
            }
            
        }



        private void ImportSelectedApplication(ApplicationsOnServerForm importApplicationsDialog)
        {
            try
            {
                var model = importApplicationsDialog.GetSelectedApplications();
                if (model.Any())
                {
                    // Returning here skips Close, so the form stays open and the user can pick
                    // again or cancel.
                    if (!SaveCurrentModelIfNecessaryAndContinue())
                    {
                        return;
                    }

                    string appName = model[0];
                    // The selected display name maps to a file name. A name missing from the map
                    // throws KeyNotFoundException, which the catch below reports before closing
                    // the form.
                    string filename = _modelsOnServer[appName];
                    string fullpath = _modelUtil.ModelFileName(filename);
                    var theModel = _modelUtil.Model(filename);
                    _ribbon.EnableCloseAndServerApplicationControls(true);

                    string s = string.Format("Loading model: {0}", fullpath);
                    _modelUtil.ServerDisplay(s);
                    // The image is loaded after the model because it is placed at the loader's Row
                    // and Column, which are read once loading has finished.
                    _modelLoader.LoadModel(theModel);
                    _ModelImageLoader.LoadImage(fullpath, theModel, _modelLoader.Row, _modelLoader.Column);
                    _globals.RennetorModels.GetCurrentModelInfo().ModelImage = _ModelImageLoader.Image;
                    s = string.Format("Loaded model: {0}", fullpath);
                    _modelUtil.ServerDisplay(s);
                    // The form closes only after a complete load; the catch closes it after a
                    // failure as well.
                    importApplicationsDialog.Close();
                }
            }
            catch (Exception exception)
            {
                _dialog.ShowErrorDialog(exception);
                importApplicationsDialog.Close();
            }
        }

        /// <summary>
        /// Returns true when the import may go ahead and false to abort it. If no model cell is
        /// found, only a non-empty target area triggers an overwrite prompt. If a model cell is
        /// found, the overwrite prompt is always shown, followed by a save prompt when a current
        /// model exists.
        /// </summary>
        private bool SaveCurrentModelIfNecessaryAndContinue()
        {
            _FileNameCommentResolver.GetFilenameFromComment();
            if (!_FileNameCommentResolver.ModelCellFound)
            {
                var cellToAdd = _active.GetActiveCell();
                // Checks a 2-by-2 block anchored at the active cell; any occupied cell there
                // requires the user to confirm overwriting.
                bool isFreeRange = _rangeUtil.IsEmpty(cellToAdd, 2, 2);

                if (!isFreeRange)
                    if (!_dialog.ShowOverWriteDialog("RENNETOR")) return false;
            }
            else
            {
                if (!_dialog.ShowOverWriteDialog("RENNETOR")) return false;
                var currentModel = _globals.RennetorModels.GetCurrentModel();
                if (currentModel != null)
                {
                    var msg = _localisation.Localize("Do_you_want_to_save_the_changes_to").Replace("#", currentModel.Model.name());
                    string caption = this._localisation.LocalizeAndCapitalize("RENNETOR");
                    // Cancel aborts the import, No continues without saving, and Yes runs Save As.
                    // The import then continues only if that save reports Saved, so a cancelled or
                    // failed save also aborts it.
                    _dialog.ShowMessageBox(msg, caption, MessageBoxButtons.YesNoCancel);

                    if (_dialog.MessageBoxDialogResult == DialogResult.Cancel)
                    {
                        return false;
                    }
                    if (this._dialog.MessageBoxDialogResult == DialogResult.No)
                    {
                        return true;
                    }
                    var plotManager = new PlotManager(_builder, currentModel, _settings.ShowProgress, _settings.GeometryDetail);
                    var modelSaveAs = new ModelSaveAs(_builder,currentModel, plotManager, this._ribbon);
                    modelSaveAs.Execute();
                    // Any Save As result other than Saved stops the import and keeps the current
                    // model in place.
                    if (modelSaveAs.Result != ModelSaveAs.SaveAsExecuteResult.Saved)
                    {
                        return false;
                    }
                }
                
            }
            return true;
        }
    }
}
