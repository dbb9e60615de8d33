/*
 * Evaluates an expression at user-chosen points and writes the result to the active Excel cell.
 * Execute requires solution data, then opens a point selector built from the model service and
 * stops if nothing is selected. A non-empty loop level or loop level index list routes the call to
 * the loop-level action; otherwise the solution-number action runs with inner and outer inputs.
 * Each optional array is forwarded only when its input mode string asks for it, and is null
 * otherwise. Errors become an error dialog, and the dialog and result action services are disposed
 * in finally.
 */
using System;
using System.Linq;

using Rennetor.LiveLink.Excel.Core;
using Rennetor.LiveLink.Excel.Core.Interfaces;

namespace Rennetor.LiveLink.Excel.Ribbon
{
	public class ResultsEvalPoint : ICommand
	{
		private readonly IRibbonServiceBuilder _Builder;
		private readonly IExcelActive _Active;
		private IResultAction _ResultAction = null;
		private IDialogService _Dialog = null;
		private IPointSelector _PointSelector = null;
		private readonly IRennetorModelService _RennetorModelService;

		public ResultsEvalPoint(IRibbonServiceBuilder ribbonServiceBuilder, IRennetorModelService rennetorModelService)
		{
			if (ribbonServiceBuilder == null)
			{
				throw new ArgumentNullException("ribbonServiceBuilder");
			}

			if (rennetorModelService == null)
			{
				throw new ArgumentNullException("rennetorModelService");
			}

			// (1) Assign class objects
			_Builder = ribbonServiceBuilder;
			_RennetorModelService = rennetorModelService;
			_Active = _Builder.CreateExcelActive();
			_ResultAction = _Builder.CreateResultAction();
			_Dialog = _Builder.CreateDialogService();
		}

		public void Execute()
		{
			try
			{
				// (3) Check dataset chosen for solution data
				if (!_RennetorModelService.AnySolutionData(true))
				{
					_Dialog.ShowWarningDialog("No_solution_data_available");
					return;
				}

				// (4) Evaluate point dialog
				_PointSelector = _Builder.CreatePointSelector(_RennetorModelService);
				_PointSelector.Execute();

				// (5) Check selection; if selected continue
				if (!_PointSelector.IsSelected) return;
				// Mode strings are checked by substring: "manualindices" forwards index lists,
				// "manual" forwards values only after "manualindices" is stripped out, and
				// "interp" forwards interpolation data. Example: if LoopLevelInputs is
				// "manualindices", LoopLevelIndices is passed, while the stripped string is empty,
				// so LoopLevel and Interp go as null. The solution-number branch applies the same
				// rules to InnerInput and OuterInput separately, and passes T if either mode
				// contains "interp".
				if ((_PointSelector.LoopLevel != null && _PointSelector.LoopLevel.Any()) ||
						(_PointSelector.LoopLevelIndices != null && _PointSelector.LoopLevelIndices.Any()))
				{
					// (6) Evaluate Point Loop Level Action
					_ResultAction.EvalPointLoopLevelAction(_Active.GetActiveCell(), _RennetorModelService,
						_PointSelector.Expression, _PointSelector.DataSet, _PointSelector.RennetorPointsSelected,
						_PointSelector.LoopLevelInputs, (_PointSelector.LoopLevelInputs != null && _PointSelector.LoopLevelInputs.Contains("manualindices")) ? _PointSelector.LoopLevelIndices : null, 
						(_PointSelector.LoopLevelInputs != null && (_PointSelector.LoopLevelInputs.Replace("manualindices", "").Contains("manual"))) ? _PointSelector.LoopLevel : null,
						(_PointSelector.LoopLevelInputs != null && _PointSelector.LoopLevelInputs.Contains("interp")) ? _PointSelector.Interp : null);

				}
				else
				{
					// (7) Evaluate Point results action
					_ResultAction.EvalPointSolNumAction(_Active.GetActiveCell(), _RennetorModelService,
						_PointSelector.Expression, _PointSelector.DataSet, _PointSelector.RennetorPointsSelected,
						_PointSelector.InnerInput, _PointSelector.OuterInput,
						(_PointSelector.InnerInput != null && _PointSelector.InnerInput.Contains("manualindices")) ? _PointSelector.SolNumIndices : null,
						(_PointSelector.OuterInput != null && _PointSelector.OuterInput.Contains("manualindices")) ? _PointSelector.OuterSolNumIndices : null,
						(_PointSelector.InnerInput != null && (_PointSelector.InnerInput.Replace("manualindices", "").Contains("manual"))) ? _PointSelector.SolNum : null,
						(_PointSelector.OuterInput != null && (_PointSelector.OuterInput.Replace("manualindices", "").Contains("manual"))) ? _PointSelector.OuterSolNum : null,
						((_PointSelector.OuterInput != null && _PointSelector.OuterInput.Contains("interp"))
						|| (_PointSelector.InnerInput != null && _PointSelector.InnerInput.Contains("interp"))) ? _PointSelector.T : null);
				}				 
			}

			// (8) Catch exceptions
			catch (Exception ex)
			{
				// Any exception from the data check, the dialog or either action is shown here.
				_Dialog.ShowErrorDialog(ex);
			}

			finally
			{
				// Ensure disposable object to clean up correctly
				if (_Dialog != null) { _Dialog.Dispose(); _Dialog = null; }
				if (_ResultAction != null) { _ResultAction.Dispose(); _ResultAction = null; }
			}
		}

	}
}
