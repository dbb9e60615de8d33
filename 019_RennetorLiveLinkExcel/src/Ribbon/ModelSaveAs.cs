/*
 * Saves the RENNETOR model and records in Result how the save ended. Execute sets Cancelled, asks
 * for a .mph file name in a save dialog and, if one is chosen, calls Save(filename); Save()
 * resaves to the model's own path. Save(filename) sets Failed, then returns early if the file
 * exists but may not be written, is locked, or fails the model library path check. Otherwise it
 * prepares the plots, saves, and points the Excel comment and the ribbon at the new file. Result
 * becomes Saved only when all steps finish; errors are shown and the status is always cleared.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Saves the model under a file name the user chooses (*.mph), with the checks of ModelSave,
    /// and points the ribbon and the model cell at the new file. Result tells how it ended.
    /// </summary>
    public class ModelSaveAs : ICommand, IModel
    {
        public enum SaveAsExecuteResult
        {
            Saved,
            Cancelled,
            Failed
        }

        private readonly IRibbonServiceBuilder _Builder;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly IPlotManager _PlotManager;
        private readonly ILiveLinkRibbon _Ribbon;
        private readonly ILocalisationResolver _Localisation;

        public ModelSaveAs(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService, IPlotManager plotManager, ILiveLinkRibbon ribbon)
        {
            _Builder = ribbonServiceBuilder ?? throw new ArgumentNullException("ribbonServiceBuilder");
            _RennetorModelService = rennetorModelService ?? throw new ArgumentNullException("rennetorModelService");
            _PlotManager = plotManager ?? throw new ArgumentNullException("plotManager");
            _Ribbon = ribbon ?? throw new ArgumentNullException("ribbon");
            _Localisation = _Builder.CreateLocalisationResolver();
        }

        public SaveAsExecuteResult Result { get; private set; }

        public void Execute()
        {
            Result = SaveAsExecuteResult.Cancelled;
            string filename;
            // The dialog service is disposed once the name is taken, before Save opens its own
            // services.
            using (var dialog = _Builder.CreateDialogService())
            {
                var filter = string.Format("{0}|*.mph", _Localisation.LocalizeAndCapitalize("RENNETOR_Multiphysics_model_file", false));
                dialog.ShowSaveFileDialog(_Localisation.LocalizeAndCapitalize("Save_model_as", false), filter);
                if (dialog.SaveFileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                filename = dialog.SaveFileDialog.FileName;
            }
            Save(filename);
        }

        public void Save()
        {
            Save(_RennetorModelService.Model.getFilePath());
        }

        public void Save(string filename)
        {
            // Every early return and any exception below leaves Result at Failed.
            Result = SaveAsExecuteResult.Failed;
            using (var dialog = _Builder.CreateDialogService())
            using (var excel = _Builder.CreateExcelUtil())
            {
                try
                {
                    var pathResolver = _Builder.CreateModelLibraryPathResolver();
                    // A new file has nothing to check; an existing one must be writable.
                    if (File.Exists(filename) && !pathResolver.IsSaveAccessAllowed(filename, true))
                    {
                        return;
                    }
                    // Only the lock check shows a message from this method; the other two checks
                    // return without one here.
                    if (!_Builder.CreateFileLockResolver().IsSaveable(filename))
                    {
                        dialog.ShowMessageBox(_Localisation.Localize("You_cannot_save_a_model_using_that_name_since_it_is_locked_by_another_process"), "RENNETOR", MessageBoxButtons.OK);
                        return;
                    }
                    if (!pathResolver.CheckModelLibPath(filename))
                    {
                        return;
                    }
                    // Plots are rearranged and the ribbon's plot group tag is synced before the
                    // model is written.
                    _PlotManager.RemoveExcelPlots();
                    _PlotManager.ShowFirstPlot();
                    _Ribbon.PlotGroupTag = _PlotManager.PlotGroupTag;
                    excel.SetStatus("Saving");
                    _RennetorModelService.Model.save(filename);
                    // These run only if save did not throw, so the comment and the ribbon name the
                    // new file only after a successful write.
                    excel.UpdateFileNameComment(filename);
                    _Ribbon.UpdateRibbon(filename);
                    Result = SaveAsExecuteResult.Saved;
                }
                catch (Exception e)
                {
                    dialog.ShowErrorDialog(e);
                }
                finally
                {
                    // Runs on success, early return and error alike, so the Saving status never
                    // stays.
                    excel.ClearStatus();
                }
            }
        }
    }
}
