/*
 * Lists the current model's function tags in a selector, fetches the feature for the chosen tag
 * and hands it to SetFunctionFeature to write at the active cell, using localised text. Any
 * exception along the way is shown as an error dialog. Both the dialog service and the Excel
 * helper are disposed afterwards.
 */
using System;
using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
    /// <summary>
    /// Asks which of the model's functions to show, then writes its table at the active cell.
    /// </summary>
    public class FunctionSettings : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private readonly IRennetorModelService _RennetorModelService;

        public FunctionSettings(IRibbonServiceBuilder builder, IRennetorModelService rennetorModelService)
        {
            _Builder = builder ?? throw new ArgumentNullException("builder");
            _RennetorModelService = rennetorModelService ?? throw new ArgumentNullException("rennetorModelService");
        }

        public void Execute()
        {
            // These are created outside the try, so a failure while creating them is not caught
            // here.
            using (var dialog = _Builder.CreateDialogService())
            using (var excelUtil = _Builder.CreateExcelUtil())
            {
                try
                {
                    var tags = _RennetorModelService.Model.func().tags();
                    // A model without functions gets a warning, and the selector never opens.
                    if (tags.Length == 0)
                    {
                        dialog.ShowWarningDialog("No_functions_found");
                        return;
                    }
                    var selector = _Builder.CreateFunctionSelector(tags);
                    selector.Execute();
                    if (!selector.IsSelected)
                    {
                        return;
                    }
                    // SelectedName is an index into tags, not a name.
                    var tag = tags[selector.SelectedName];
                    var function = new RennetorModelFunction(_RennetorModelService).GetFunctionFeature(tag);
                    new SetFunctionFeature(function, _Builder.CreateLocalisationResolver(), excelUtil, tag).Execute();
                }
                catch (Exception e)
                {
                    dialog.ShowErrorDialog(e);
                }
            }
        }
    }
}
