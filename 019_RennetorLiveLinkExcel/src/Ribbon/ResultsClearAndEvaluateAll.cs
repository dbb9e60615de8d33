using System;
using System.Diagnostics.Contracts;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Evaluate the derived values and table data. Clear and evaluate all
    /// scalar derived values. This may take a very long time for complex models.
    /// 
    /// Clear and evaluate all provides a fast method to refresh all scalar derived 
    /// values, but evaluate all must be chosen if the whole model is to be 
    /// consistent, in other words if the model geometry, meshes, and solutions 
    /// are also to be refreshed.
    /// </summary>
    public class ResultsClearAndEvaluateAll : ICommand
    {
        /// <summary>
        /// _Dialog and _ExcelUtil are not readonly because Execute disposes them and sets them to
        /// null when it finishes.
        /// </summary>
        private readonly IExcelAddinGlobals _Globals;
        private readonly IRibbonServiceBuilder _Builder;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly IExcelAddinSettings _Settings;
        private IDialogService _Dialog;
        private IExcelUtil _ExcelUtil;
        private readonly IExcelActive _Active;
        private readonly ILocalisationResolver Localisation;
        private readonly IExcelRangeUtil _RangeUtil;
        private readonly IResultAction _ResultAction;
        private readonly IPropertiesUtil _PropertiesUtil;
        private readonly IConstants _Constants;

        public ResultsClearAndEvaluateAll(IRibbonServiceBuilder builder,
            IRennetorModelService rennetorModelService,
            IExcelAddinSettings settings)
        {
            Contract.Assert(builder != null, "builder is null.");
            Contract.Assert(rennetorModelService != null, "rennetorModelService is null.");
            Contract.Assert(settings != null, "settings is null.");

            _Builder = builder;
            _RennetorModelService = rennetorModelService;
            _Settings = settings;
            Localisation = builder.CreateLocalisationResolver();
            _Active = builder.CreateExcelActive();
            _ExcelUtil = builder.CreateExcelUtil();
            _Dialog = builder.CreateDialogService();
            _Globals = builder.Globals;
            _RangeUtil = _Builder.CreateExcelRangeUtil();
            _ResultAction = _Builder.CreateResultAction();
            _PropertiesUtil = _Builder.CreatePropertyUtil();
            _Constants = _Builder.CreateConstants();
        }

        /// <summary>
        /// Clear and evaluate all derived values, then update the result tables.
        /// </summary>
        public void Execute()
        {
            // Both flags are captured before anything changes so that the finally block can
            // restore them on every path, including the early return.
            bool oldEnableEvents = _Globals.EnableEvents;
            bool oldOverwriteCheck = _Settings.OverWriteCheck;
            try
            {
                // Turned off for the whole run so the refresh can write its result cells without
                // overwrite prompts. The finally block puts the previous value back.
                _Settings.OverWriteCheck = false;
                _Globals.EnableEvents = false;

                // With no result tables there is nothing to refresh, so a warning is shown and
                // evaluation is skipped. The finally block still runs.
                if (_RennetorModelService.Model.result().table().size() == 0)
                {
                    _Dialog.ShowWarningDialog("No_table_available");
                    return;
                }

                // save current cell
                var activeCell = _Active.GetActiveCell();

                _ExcelUtil.SetStatus(Localisation.Localize("Evaluating"));

                // Derived values are cleared and recomputed before the tables are rebuilt, so the
                // tables read fresh values.
                _ResultAction.ClearAndEvaluateAllDerivedValues(_RennetorModelService);

                // Now do a normal results evaluation (tables and
                // dointegrations)
                new ResultsUpdate(_Builder, _RennetorModelService, _Settings)
                {
                    // Parameters are not updated again here, so only tables and integrations are
                    // refreshed.
                    SkipParameterUpdates = true
                }.Execute();

                // go back to original cell
                activeCell.Select();

            }
            catch (Exception ex)
            {
                // Any failure is shown to the user instead of being rethrown into the ribbon
                // callback.
                _Dialog.ShowErrorDialog(ex);
            }
            finally
            {
                _Settings.OverWriteCheck = oldOverwriteCheck;
                _Globals.EnableEvents = oldEnableEvents;
                _ExcelUtil.ClearStatus();

                // Both helpers are disposed once the command ends, whether it succeeded or failed.
                // Setting them to null keeps a repeated cleanup from disposing them twice.
                if (_Dialog != null)
                {
                    _Dialog.Dispose();
                    _Dialog = null;
                }
                if (_ExcelUtil != null)
                {
                    _ExcelUtil.Dispose();
                    _ExcelUtil = null;
                }
            }
        }
    }
}
