/*
 * Ribbon command that lets the user pick some of the parameter link cells on the active sheet and
 * updates each chosen range from the model. Execute finds all link cells, narrows them to
 * parameter links and shows a selector built from those. It then calls
 * ModelUpdateUtil.UpdateAndRetrieveValues once per selected range while the status text reads
 * "Updating". A failure names the cell being processed when it can. The finally block clears the
 * status and disposes and nulls the dialog and Excel utilities, so each instance supports a single
 * Execute.
 */
using System;
using System.Diagnostics;
using Rennetor.LiveLink.Excel.Core.Interfaces;
using Rennetor.LiveLink.Excel.Core.Util;

namespace Rennetor.LiveLink.Excel.Ribbon
{
  using Excel = Microsoft.Office.Interop.Excel;
    /// <summary>
    /// Update selected parameter
    /// </summary>
    public class SolverUpdateSelected : ICommand
    {
        private readonly IRibbonServiceBuilder _Builder;
        private IExcelRangeUtil _ExcelRangeUtil;
        private readonly ILocalisationResolver _Localisation;
        private readonly IRennetorModelService _RennetorModelService;
        private IExcelUtil _ExcelUtil;
        private readonly IExcelActive _Active;
        private IDialogService _Dialog;
        private readonly IModelUpdateService _ModelUpdate;
        private readonly IParameterTable _ParameterTable;
        private readonly IPropertiesUtil _PropertiesUtil;
        private readonly IExcelAddinSettings _Settings;

        public SolverUpdateSelected(IRibbonServiceBuilder ribbonServiceBuilder, 
            IRennetorModelService rennetorModelService, 
            IExcelAddinSettings settings)
        {

            if (ribbonServiceBuilder == null) throw new ArgumentNullException("ribbonServiceBuilder");
            if (rennetorModelService == null) throw new ArgumentNullException("rennetorModelService");
            if (settings == null) throw new ArgumentNullException("settings");
            
            _Builder = ribbonServiceBuilder;
            _RennetorModelService = rennetorModelService;
            _Settings = settings;
            _Localisation = _Builder.CreateLocalisationResolver();
            _ExcelUtil = _Builder.CreateExcelUtil();
            _Dialog = _Builder.CreateDialogService();
            _PropertiesUtil = _Builder.CreatePropertyUtil();
            _Active = _Builder.CreateExcelActive();
            _ExcelRangeUtil = _Builder.CreateExcelRangeUtil();
            _ParameterTable = _Builder.CreateParameterTable();
            // Built once per instance from the settings' Frames and SplitValue.
            _ModelUpdate = _Builder.CreateModelUpdateService(_RennetorModelService, _Settings.Frames, _Settings.SplitValue,false);
        }

        public void Execute()
        {
            // Declared outside the try so the catch block can tell which range was being updated
            // when the failure happened.
            Excel.Range[] selectedCells = null;
            int counter = 0;
            try
            {
                Excel.Worksheet workSheet = _Active.GetOrAddActiveSheet();
                
                // At this point selectedCells holds every link cell on the sheet; it is later
                // replaced by the user's choice.
                selectedCells = _ExcelUtil.GetLinkCells(workSheet);
                Excel.Range[] parameters = _ExcelUtil.GetParameterLinks(selectedCells);
                
                // identify selcted cells selected by the user
                IDefinitionsUpdateSelector selector = _Builder.CreateParameterUpdateSelector(parameters);
                selector.Execute();
                // On cancel the method returns, but the finally block still clears the status and
                // disposes the utilities.
                if (!selector.IsSelected) return;
                selectedCells = null;
                selectedCells = selector.SelectedRange;
                Debug.WriteLine("Update Selected");
                _ExcelUtil.SetStatus("Updating");
                int length = selectedCells.Length;
                // Ranges are updated in selection order, and the first exception stops the loop,
                // leaving later ranges untouched.
                for (counter = 0; counter < length; counter++)
                {
                    Debug.WriteLine(counter);
                    Debug.WriteLine(selectedCells[counter].Address[false, false, Excel.XlReferenceStyle.xlA1]);
                    ModelUpdateUtil.UpdateAndRetrieveValues(
                        _Builder.Globals.ThisAddIn.Application, selectedCells[counter], workSheet, 
                        _Settings, _ExcelRangeUtil, _Builder, _ParameterTable, 
                        _ExcelUtil, _Localisation);
                }
                Debug.WriteLine("Done");
            }
            catch (Exception ex)
            {
                // Without a range to blame, or once counter has passed the end, only the exception
                // is shown. Otherwise the localized template has #0 replaced by the name and kind
                // parsed from the cell's comment, and #1 by its relative A1 address. For example,
                // a failure on the third range, at B4, gives counter 2 and "B4" for #1.
                if (selectedCells == null || counter >= selectedCells.Length)
                {
                    _Dialog.ShowErrorDialog(ex);
                    return;
                }
                _PropertiesUtil.Property = _ExcelUtil.GetComment(selectedCells[counter]);
                string message = _Localisation.LocalizeError("Error_when_updating")
                    .Replace("#0", string.Format("{0} {1}", _PropertiesUtil.GetName(), _PropertiesUtil.GetKind()))
                    .Replace("#1", selectedCells[counter].Address[false, false, Excel.XlReferenceStyle.xlA1]);
                _Dialog.ShowErrorDialog(ex, message);
            }
            finally
            {
                // Runs after success, cancel or error alike, so the updating text is removed in
                // each outcome.
                _ExcelUtil.ClearStatus();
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
