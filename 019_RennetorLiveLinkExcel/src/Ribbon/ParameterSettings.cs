/*
 * Writes the model's parameter table at the active Excel cell. It builds a parameter table in
 * results or plain mode, gets the values from it, then the header and comment, and passes all
 * three to the Excel helper. An empty table shows a warning instead, and any exception during the
 * work is reported in an error dialog rather than thrown.
 */
using System;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Writes the model's parameters (all, the extern ones, or as result parameters) as a linked
    /// table at the active cell.
    /// </summary>
    public class ParameterSettings : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly IRennetorModelService _RennetorModelService;
        private readonly IExcelAddinSettings _Settings;
        private readonly bool _OnlyExtern;
        private readonly bool _ResultsParameters;

        public ParameterSettings(IRibbonServiceBuilder builder, IRennetorModelService rennetorModelService, IExcelAddinSettings settings, bool onlyExtern, bool resultsParameters)
        {
            _Builder = builder ?? throw new ArgumentNullException("builder");
            _RennetorModelService = rennetorModelService ?? throw new ArgumentNullException("rennetorModelService");
            _Settings = settings ?? throw new ArgumentNullException("settings");
            _OnlyExtern = onlyExtern;
            _ResultsParameters = resultsParameters;
        }

        /// <summary>
        /// Both helpers are disposed when Execute leaves, including on the early return and the
        /// error path.
        /// </summary>
        public void Execute()
        {
            using (var dialog = _Builder.CreateDialogService())
            using (var excelUtil = _Builder.CreateExcelUtil())
            {
                try
                {
                    var table = _Builder.CreateParameterTable();
                    table.IsResultsParameters = _ResultsParameters;
                    var values = table.GetParamTable(_RennetorModelService, _OnlyExtern, _Settings.SplitValue);
                    // Zero rows means there is nothing to write; the warning key depends on
                    // whether only extern parameters were requested.
                    if (values.GetLength(0) == 0)
                    {
                        dialog.ShowWarningDialog(_OnlyExtern ? "No_parameters_found_with_extern_prefix" : "No_parameters_found");
                        return;
                    }
                    // The same SplitValue and extern flags are passed as for the values, so header
                    // and values are built from the same settings.
                    var headerAndComment = table.GetHeaderAndComment(_Builder.CreateLocalisationResolver(), _Settings.SplitValue, _OnlyExtern);
                    excelUtil.SetCells(_Builder.CreateExcelActive().GetActiveCell(), headerAndComment.Header, values, headerAndComment.Comment, _Settings.Frames);
                }
                catch (Exception e)
                {
                    dialog.ShowErrorDialog(e);
                }
            }
        }
    }
}
